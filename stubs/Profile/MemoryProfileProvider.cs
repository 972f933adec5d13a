// Stand-in profile provider: keeps each user's profile values in this process's memory, in place
// of the default provider, which needs SQL Server's application-services schema.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web.Profile;

namespace Stubs.Profile
{
    public class MemoryProfileProvider : ProfileProvider
    {
        /// <summary>
        /// Values live only in this static dictionary, keyed by user name alone. They are lost when
        /// the process ends, and ApplicationName scopes nothing, unlike the SQL provider, which
        /// persists values per application.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, object>> store = new Dictionary<string, Dictionary<string, object>>();

        public override string ApplicationName { get; set; }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            Dictionary<string, object> values = Values(context);
            SettingsPropertyValueCollection result = new SettingsPropertyValueCollection();
            lock (store)
            {
                foreach (SettingsProperty property in collection)
                {
                    SettingsPropertyValue value = new SettingsPropertyValue(property);
                    if (values.ContainsKey(property.Name))
                    {
                        value.PropertyValue = values[property.Name];
                        value.IsDirty = false;
                    }
                    result.Add(value);
                }
            }
            return result;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            Dictionary<string, object> values = Values(context);
            lock (store)
            {
                foreach (SettingsPropertyValue value in collection)
                {
                    values[value.Name] = value.PropertyValue;
                }
            }
        }

        private static Dictionary<string, object> Values(SettingsContext context)
        {
            string user = (string)context["UserName"];
            lock (store)
            {
                if (!store.ContainsKey(user)) store[user] = new Dictionary<string, object>();
                return store[user];
            }
        }

        /// <summary>
        /// These management calls throw here, whereas the SQL provider deletes, counts and searches
        /// stored profiles.
        /// </summary>
        public override int DeleteProfiles(ProfileInfoCollection profiles) { throw new NotSupportedException(); }
        public override int DeleteProfiles(string[] usernames) { throw new NotSupportedException(); }
        public override int DeleteInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate) { throw new NotSupportedException(); }
        public override int GetNumberOfInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate) { throw new NotSupportedException(); }
        public override ProfileInfoCollection GetAllProfiles(ProfileAuthenticationOption authenticationOption, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override ProfileInfoCollection GetAllInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override ProfileInfoCollection FindProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override ProfileInfoCollection FindInactiveProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch, DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
    }
}
