/*
 * Stores profiles in the Profiles set of a shared DbLayerContext, found by ProfileId or by
 * ProfileUniqueName. Save(ProfileDto, out Profile) is an upsert keyed on the unique name: it
 * copies the DTO fields onto either the loaded row or a newly added one. Every write commits with
 * SaveChanges straight away.
 */
using System.Collections.Generic;
using System.Linq;
using IXVEVO.Displays.CommandEngine.DTO;
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service.IService;

namespace IXVEVO.Displays.DbLayer.Service
{
    public class ProfileService : IProfileService
    {
        private readonly DbLayerContext context;

        public ProfileService(DbLayerContext context)
        {
            this.context = context;
        }

        public List<Profile> GetAll()
        {
            var result = new List<Profile>();

            foreach (var item in this.context.Profiles)
            {
                result.Add(item);
            }

            return result;
        }

        public Profile GetById(long id)
        {
            Profile profile = null;
            var list = this.context.Profiles.Where(x => x.ProfileId == id);
            if (list.Any())
            {
                profile = list.First();
            }

            return profile;
        }

        public Profile GetByProfileUniqueName(string profileUniqueName)
        {
            Profile profile = null;
            var list = this.context.Profiles.Where(x => x.ProfileUniqueName == profileUniqueName);
            if (list.Any())
            {
                profile = list.First();
            }

            return profile;
        }

        public bool Save(List<Profile> items)
        {
            context.Profiles.AddRange(items);
            context.SaveChanges();
            return true;
        }

        /// <summary>
        /// profileDto must be non-null. The out parameter hands back the same entity the context
        /// saved, whether it was found or newly added, and the method returns true whenever it
        /// completes.
        /// </summary>
        public bool Save(ProfileDto profileDto, out Profile profile)
        {
            profile = GetByProfileUniqueName(profileDto.ProfileUniqueName);
            if (profile == null)
            {
                profile = new Profile();
                context.Profiles.Add(profile);
            }

            profile.ProfileName = profileDto.ProfileName;
            profile.ProfileType = profileDto.ProfileType;
            profile.IsValid = profileDto.IsValid;
            profile.ProfileUniqueName = profileDto.ProfileUniqueName;
            context.SaveChanges();

            return true;
        }

        /// <summary>
        /// Returns true whether or not a profile with this id existed.
        /// </summary>
        public bool Delete(long id)
        {
            var list = this.context.Profiles.Where(x => x.ProfileId == id);
            if (list.Any())
            {
                context.Profiles.Remove(list.First());
                context.SaveChanges();
            }

            return true;
        }
    }
}
