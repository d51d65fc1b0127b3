/*
 * Reads and adds UserAdGroup rows through a DbLayerContext supplied at construction, with lookups
 * by id or by a user id and AdGroupId pair that return the first match or null.
 */
using System.Collections.Generic;
using System.Linq;
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service.IService;

namespace IXVEVO.Displays.DbLayer.Service
{
    public class UserAdGroupService : IUserAdGroupService
    {
        private readonly DbLayerContext context;

        public UserAdGroupService(DbLayerContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Loads every UserAdGroup row into a new list.
        /// </summary>
        public List<UserAdGroup> GetAll()
        {
            List<UserAdGroup> list = new List<UserAdGroup>();
            foreach (UserAdGroup item in context.UserAdGroups)
            {
                list.Add(item);
            }

            return list;
        }

        /// <summary>
        /// Returns the first row with this id, or null when none exists.
        /// </summary>
        public UserAdGroup GetById(long id)
        {
            UserAdGroup findUserAdGroup = null;
            var userAdGroups = context.UserAdGroups.Where(x => x.UserAdGroupId == id);
            if (userAdGroups.Any())
            {
                findUserAdGroup = userAdGroups.First();
            }

            return findUserAdGroup;
        }

        /// <summary>
        /// Adds each item as a new row with no check for an existing pair, and always returns true.
        /// </summary>
        public bool Save(List<UserAdGroup> items)
        {
            context.UserAdGroups.AddRange(items);
            context.SaveChanges();
            return true;
        }

        /// <summary>
        /// Both ids must match; returns null when the pair has no row.
        /// </summary>
        public UserAdGroup GetByUserAndGroup(long userId, long adGroupId)
        {
            UserAdGroup findUserAdGroup = null;
            var userAdGroups = context.UserAdGroups.Where(x => x.UserId == userId && x.AdGroupId == adGroupId);
            if (userAdGroups.Any())
            {
                findUserAdGroup = userAdGroups.First();
            }

            return findUserAdGroup;
        }
    }
}
