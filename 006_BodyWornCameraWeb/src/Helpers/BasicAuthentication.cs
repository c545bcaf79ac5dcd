/*
 * Action filter that runs before each action on a decorated controller or method and applies the
 * same cookie check as AdminUtilities, but accepts a user of any type. When the check passes,
 * Result stays unset and the action runs; a Wearer also gets a CameraWearerID route value. Any
 * other outcome sets Result to a redirect to the Login controller's Login action, which stops the
 * action from running.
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
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class BasicAuthentication : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (filterContext.HttpContext.Request.Cookies["UserID"] != null)
            {
                int userID;
                // If the cookie doesn't parse, userID stays 0 and the lookup searches for Id 0.
                int.TryParse(filterContext.HttpContext.Request.Cookies["UserID"], out userID);
                // A new Entities context is opened per check and disposed when the using block
                // ends.
                using (Entities db = new Entities())
                {
                    var user = db.Users.FirstOrDefault(x => x.Id == userID);
                    if (user!=null)
                    {
                        if (filterContext.HttpContext.Request.Cookies["AuthCookie"] != null)
                        {
                            string authCookie = filterContext.HttpContext.Request.Cookies["AuthCookie"];
                            string authData = user.Username + ":" + user.Password;
                            string authEncoded = Utilities.GenerateSHA512(authData);
                            if (authCookie.Equals(authEncoded))
                            {
                                if (user.Type==User.UserType.Wearer)
                                {
                                    // Adding the id to the route values lets the action read
                                    // CameraWearerID as a route parameter; Add throws if the key
                                    // is already present.
                                    filterContext.RouteData.Values.Add("CameraWearerID", user.Id);
                                }
                                // Returning without setting Result lets the pipeline go on to the
                                // action.
                                return;
                            }
                        }
                        else
                        {
                            filterContext.Result = RedirectToLogin();
                            return;
                        }

                    }
                    else
                    {
                        filterContext.Result = RedirectToLogin();
                        return;
                    }

                }

            }
            else
            {
                filterContext.Result = RedirectToLogin();
                return;
            }

            // Reached only when AuthCookie is present but does not match the hash of the stored
            // credentials.
            filterContext.Result = RedirectToLogin();
            return;

        }

        /// <summary>
        /// With only controller and action given, nothing from the original URL goes along with the
        /// redirect.
        /// </summary>
        private IActionResult RedirectToLogin()
        {
            return new RedirectToRouteResult(
      new Microsoft.AspNetCore.Routing.RouteValueDictionary {
                      { "controller", "Login" },
                      { "action", "Login" },
                        });
        }
    }
}
