/*
 * Guards API actions with HTTP Basic authentication. Before the action runs, the filter decodes
 * the Authorization header and compares the username and password with the VideoEdgeUsername and
 * VideoEdgePassword entries in GlobalSettings. A match returns without setting a result, so the
 * action proceeds; any other outcome answers 401 with a Basic challenge.
 */
using BodyWornCamera.DAL;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using System;
using System.Text;

namespace BodyWornCamera.Web.Helpers
{
    public class VideoEdgeApiAttribute : ActionFilterAttribute
    {
        public string BasicRealm { get; set; } = "BWC Api";

        public VideoEdgeApiAttribute() { }

        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (filterContext.HttpContext.Request.Headers.ContainsKey("Authorization"))
            {
                string authHeader = filterContext.HttpContext.Request.Headers["Authorization"];

                // Contains matches Basic anywhere in the header, and the token after the first
                // space is taken as the Base64 credentials.
                if (authHeader.Contains("Basic"))
                {
                    string? encodedUsernamePassword = authHeader.Split(' ')[1];
                    string[] decodedUsernamePassword = Encoding.ASCII.GetString(Convert.FromBase64String(encodedUsernamePassword)).Split(':');

                    Tuple<string, string> username_password = new Tuple<string, string>(decodedUsernamePassword[0], decodedUsernamePassword[1]);

                    using (Entities entities = new Entities())
                    {
                        var usernameSetting = entities.GlobalSettings.FirstOrDefault(x => x.Name == "VideoEdgeUsername");

                        if (usernameSetting != null)
                        {
                            var passwordSetting = entities.GlobalSettings.FirstOrDefault(x => x.Name == "VideoEdgePassword");

                            // Both settings must exist; a missing username or password entry
                            // rejects every request.
                            if (passwordSetting != null && usernameSetting.Value == username_password.Item1 && passwordSetting.Value == username_password.Item2)
                            {
                                return;
                            }
                        }
                    }
                }
            }

            filterContext.HttpContext.Response.StatusCode = 401;
            // BasicRealm can be set on the attribute, and a null value falls back to BWC Api in
            // the challenge.
            filterContext.HttpContext.Response.Headers.Add("WWW-Authenticate", string.Format("Basic realm=\"{0}\"", BasicRealm ?? "BWC Api"));
            filterContext.Result = new UnauthorizedResult();
        }
    }
}
