/*
 * Signs users in against the Users table and signs them out. A posted username and password are
 * checked against the stored row. On success, two cookies are written, the user id and a SHA-512
 * digest of username and password, and the response body is the path the client should go to next,
 * chosen by user type. Failures return BadRequest with a short message, and logout deletes
 * whichever of the two cookies the request carried.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using System.Diagnostics;
using BodyWornCamera.DAL;
using NLog;
using System.Threading.Tasks;
using BodyWornCamera.Web.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.EntityFrameworkCore;
using BodyWornCamera.Web.Helpers;

namespace BodyWornCamera.Web.Controllers
{
    public class LoginController : Controller
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        [AllowAnonymous]
        public ActionResult Login()
        {
            using (var db = new Entities())
            {

            }

            return View();
        }

        [HttpPost]
        [AllowAnonymous]
        public async Task<ActionResult> Login(LoginWebModel model)
        {
            string errorMessage = "";

            if (model == null || string.IsNullOrEmpty(model.Username) || string.IsNullOrEmpty(model.Password))
            {
                return View(model);
            }
            else
            {
                using (var db = new Entities())
                {
                    var fetchedUser = db.Users.FirstOrDefault(x => x.Username == model.Username);

                    if (fetchedUser != null)
                    {
                        if (fetchedUser.Password == model.Password)
                        {

                            AddCookie(fetchedUser.Id, fetchedUser.Username, fetchedUser.Password);

                            Logger.Debug("User: " + fetchedUser.Username + ", successfully logged in.");

                            if (fetchedUser.Type == BodyWornCamera.DAL.User.UserType.Admin)
                            {
                                // Success answers with a plain path rather than a redirect,
                                // leaving navigation to the caller: admins go to /Home/Index,
                                // everyone else to their own page, e.g. /User/SelfAssignUser/7 for
                                // Id 7.
                                return Ok("/Home/Index");
                            }
                            else
                            {
                                return Ok("/User/SelfAssignUser/" + fetchedUser.Id);
                            }
                        }
                        else
                        {
                            Logger.Error("User: " + fetchedUser.Username + ", inserted invalid password.");

                            errorMessage = "Invalid password.";
                        }
                    }
                    else
                    {
                        Logger.Error("User: " + model.Username + ", was not found.");

                        errorMessage = "User not found.";
                    }
                }
            }

            return BadRequest(errorMessage);
        }


        /// <summary>
        /// Signing out first has to pass the BasicAuthentication check; afterwards the auth cookies
        /// are cleared and the browser is sent back to the login form.
        /// </summary>
        [BasicAuthentication]
        public ActionResult Logout()
        {
            RemoveCookie();

            return RedirectToAction("Login", "Login");
        }
    
        private void AddCookie(int id, string username, string password)
        {
            // The digest input joins the two values with a colon, e.g. user u1 with password pw
            // hashes "u1:pw". Both cookies share one options object, so they expire together 12
            // hours from now in UTC.
            var checksum = username + ":" + password;

            var hashSHA512 = Helpers.Utilities.GenerateSHA512(checksum);

            var cookieOptions = new Microsoft.AspNetCore.Http.CookieOptions();

            cookieOptions.Expires = DateTime.UtcNow.AddHours(12);

            Response.Cookies.Append("UserID", id.ToString(), cookieOptions);

            Response.Cookies.Append("AuthCookie", hashSHA512, cookieOptions);
        }

        private void RemoveCookie()
        {
            //if exists this cookie remove it
            if (Request.Cookies["UserID"] != null)
            {
                Response.Cookies.Delete("UserID");
            }

            if (Request.Cookies["AuthCookie"] != null)
            {
                Response.Cookies.Delete("AuthCookie");
            }
        }
    }
}
