/*
 * Static entry points that read and grant account rights through a fresh
 * LocalSecurityAuthorityHelper on each call.
 */
using System;
using System.Collections.Generic;

namespace Dashboard.Helpers
{
    public class LSAWrapper
    {
        public static List<string> GetRights(string accountName)
        {
            List<string> rights = new List<string>();
            // A failure is logged and an empty list is returned, so callers cannot tell an error
            // from an account with no rights.
            try
            {
                rights = new List<string>(new LocalSecurityAuthorityHelper().GetRights(accountName));
            }
            catch (Exception ex)
            {
                LogHelper.log("LocalSecurityAuthorityHelper: ",ex.Message);
            }
            return rights;
        }

        public static void SetRight(string accountName, string privilegeName)
        {
            // Unlike GetRights, failures here are not caught and reach the caller.
            new LocalSecurityAuthorityHelper().SetRight(accountName, privilegeName);
        }
    }
}
