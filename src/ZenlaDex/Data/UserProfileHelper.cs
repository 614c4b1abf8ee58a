/*
 * Returns the value of a user profile's named extended entry, or null when nothing matches.
 */
namespace ZenlaDex.Data
{
    public class UserProfileHelper
    {
        public static string GetExtendedValue(UserProfile profile, string name)
        {
            if (profile == null || profile.Extended == null)
                return null;

            // The first matching entry wins; later duplicates are ignored.
            for (int i = 0 ; i < profile.Extended.Length; i++)
                if (name == profile.Extended[i].Name)
                    return profile.Extended[i].Value;

            return null;
        }
    }
}
