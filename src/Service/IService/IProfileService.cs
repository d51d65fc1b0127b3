/*
 * Declares Profile data access: unique-name lookup, save from a DTO and delete by id.
 */
using IXVEVO.Displays.CommandEngine.DTO;
using IXVEVO.Displays.DbLayer.ModelClasses;

namespace IXVEVO.Displays.DbLayer.Service.IService
{
    public interface IProfileService : IDatabaseService<Profile>
    {
        Profile GetByProfileUniqueName(string profileUniqueName);
        /// <summary>
        /// The out parameter returns the stored profile entity built from the DTO.
        /// </summary>
        bool Save(ProfileDto profileDto, out Profile profile);
        bool Delete(long id);
    }
}
