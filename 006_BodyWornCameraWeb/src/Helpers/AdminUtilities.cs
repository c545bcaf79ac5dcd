/*
 * Decides whether the current request comes from a signed-in admin. It reads the UserID and
 * AuthCookie cookies, loads that user, hashes "username:password" with Utilities.GenerateSHA512
 * and compares the result with the cookie. It returns true only when the user exists, the cookie
 * matches exactly and the user's type is Admin; every other path returns false.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using BodyWornCamera.DAL;
using static BodyWornCamera.DAL.Definitions;

namespace BodyWornCamera.Web.Helpers
{
    public static class AdminUtilities
    {
        public static bool IsAdmin(HttpContext filterContext)
        {
            if (filterContext.Request.Cookies["UserID"] != null)
            {
                int userID;
                // An unparsable UserID leaves userID at 0, so the lookup then searches for Id 0.
                int.TryParse(filterContext.Request.Cookies["UserID"], out userID);
                using (Entities db = new Entities())
                {
                    var user = db.Users.FirstOrDefault(x => x.Id == userID);
                    if (user!=null&&filterContext.Request.Cookies["AuthCookie"] != null)
                    {
                        string authCookie = filterContext.Request.Cookies["AuthCookie"];
                        string authData = user.Username + ":" + user.Password;
                        string authEncoded = Utilities.GenerateSHA512(authData);
                        // string.Equals is ordinal and case-sensitive, so the cookie must match
                        // the generated hash string letter for letter.
                        if (authCookie.Equals(authEncoded))
                        {
                            if (user.Type == User.UserType.Admin)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }
    }
}
