/*
 * Base contract extended by every service interface here: batch save, list all, and get by long
 * id.
 */
using System.Collections.Generic;

namespace IXVEVO.Displays.DbLayer.Service.IService
{
    /// <summary>
    /// T must be a reference type, matching entity classes.
    /// </summary>
    public interface IDatabaseService<T> where T: class
    {
        /// <summary>
        /// Success comes back as a bool instead of an exception or a count.
        /// </summary>
        bool Save(List<T> items);
        List<T> GetAll();
        T GetById(long id);
    }
}
