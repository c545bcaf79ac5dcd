/*
 * Finds the signed-in user from request cookies. It parses the UserID cookie and loads that user.
 * It returns the user only when the AuthCookie equals the lowercase hex SHA-512 of Username and
 * Password joined by a colon; otherwise it returns null.
 */
using BodyWornCamera.DAL;
using Microsoft.AspNetCore.Http;

namespace BodyWornCamera.Web.Helpers
{
    public static class HTTPContextUtilities
    {
        public static User GetCurrentUser(HttpRequest request)
        {
            if (request.Cookies["UserID"] != null)
            {
                int userID;

                // A non-numeric value leaves userID at 0, so the lookup then searches for Id 0.
                _ = int.TryParse(request.Cookies["UserID"], out userID);

                using (Entities entities = new Entities())
                {
                    var user = entities.Users.FirstOrDefault(x => x.Id == userID);

                    if (user != null && request.Cookies["AuthCookie"] != null)
                    {
                        var authCookie = request.Cookies["AuthCookie"];
                        var decryptedCookie = user.Username + ":" + user.Password;

                        var encCookie = Utilities.GenerateSHA512(decryptedCookie);

                        // String Equals compares ordinally, so the cookie must hold the lowercase
                        // hex exactly.
                        if (authCookie.Equals(encCookie))
                        {
                            return user;
                        }
                    }
                }
            }

            return null;
        }
    }
}
