/*
 * Serves the user administration pages: it lists, adds, edits and deletes accounts, edits global
 * settings, and takes a firmware upload that is stored on disk and then posted to the cameras
 * listed in the database through an offload server. Each action opens its own short-lived Entities
 * context and disposes it before returning, so query results are read into lists or view models
 * inside the using block. POST actions wrap their work in try/catch, log failures through the
 * shared logger and answer with bare status codes rather than views. The offload server address
 * and credentials are read from GlobalSettings rows at upload time.
 */
using BodyWornCamera.DAL;
using BodyWornCamera.Web.Helpers;
using BodyWornCamera.Web.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace BodyWornCamera.Web.Controllers
{
    [BasicAuthentication]
    public class UserController : Controller
    {
        /// <summary>
        /// One logger shared by all instances of the controller; it is written to only on failure
        /// paths below.
        /// </summary>
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        [RequiresAdmin]
        public IActionResult Index()
        {
            using (Entities entities = new Entities())
            {
                // The account whose username is "admin" is left out of the list. ToList runs the
                // query while the context is still open, and each model keeps the entity itself in
                // User alongside the copied fields.
                return View(entities.Users
                    .Where(x => x.Username != "admin")
                    .Select(x => new UserWebModel
                    {
                        FirstName = x.FirstName,
                        LastName = x.LastName,
                        Email = x.Email,
                        UserType = x.Type,
                        User = x
                    })
                    .ToList());
            }
        }

        [RequiresAdmin]
        public IActionResult AddUser()
        {
            return View();
        }

        [RequiresAdmin]
        [HttpPost]
        public IActionResult AddUser(
            string FirstName,
            string LastName,
            string Email,
            string Password,
            string UserType)
        {
            try
            {
                using (Entities entities = new Entities())
                {
                    // Email acts as the unique key here: an existing row with the same address
                    // ends the request with 409 and nothing is added.
                    if (entities.Users.Any(x => x.Email == Email))
                    {
                        return Conflict();
                    }

                    // The type is Admin only for the exact, case-sensitive string "Admin"; any
                    // other value, including null or "admin", yields a normal user. Username is
                    // set to the email, so the two always start out equal.
                    entities.Users.Add(new User
                    {
                        FirstName = FirstName,
                        LastName = LastName,
                        Email = Email,
                        Password = Password,
                        Type = UserType == "Admin" ? BodyWornCamera.DAL.User.UserType.Admin : BodyWornCamera.DAL.User.UserType.User,
                        Username = Email
                    });
                    entities.SaveChanges();
                }
                return Ok();
            }
            catch (Exception e)
            {
                // Any failure, including one from SaveChanges, is logged with the email and
                // reported as 400.
                Logger.Error(e, $"Failed to add user with email: {Email}");
                return BadRequest();
            }
        }

        public IActionResult EditSelf()
        {
            using (Entities entities = new Entities())
            {
                // The signed-in user is taken from the request and then reloaded by Id, so the
                // form shows the stored values rather than those carried on the request.
                User userContext = HTTPContextUtilities.GetCurrentUser(Request);
                User user = entities.Users.FirstOrDefault(x => x.Id == userContext.Id);
                if (user != null)
                {
                    // Renders the EditUser view by name, so editing oneself and an admin editing
                    // someone else share one form.
                    return View("EditUser", new UserWebModel
                    {
                        FirstName = user.FirstName,
                        LastName = user.LastName,
                        Email = user.Email,
                        UserType = user.Type,
                        User = user
                    });
                }
            }

            // Reached when no row has the current user's Id.
            return NotFound();
        }

        [RequiresAdmin]
        public IActionResult EditUser(int Id)
        {
            using (Entities entities = new Entities())
            {
                // Loads the account chosen by the admin; an unknown Id falls through to 404 below.
                User user = entities.Users.FirstOrDefault(x => x.Id == Id);
                if (user != null)
                {
                    return View(new UserWebModel
                    {
                        FirstName = user.FirstName,
                        LastName = user.LastName,
                        Email = user.Email,
                        UserType = user.Type,
                        User = user
                    }
                    );
                }
            }

            return NotFound();
        }

        [HttpPost]
        public IActionResult EditUser(
            int UserID,
            string FirstName,
            string LastName,
            string Email,
            string Password,
            string UserType)
        {
            try
            {
                // allow for a user to edit themselves or if they are an admin allow them to edit other people other than themselves
                if (!Utilities.IsImpersonating(HttpContext, UserID) || Utilities.IsAdmin(HttpContext))
                {
                    using (Entities entities = new Entities())
                    {
                        User user = entities.Users.FirstOrDefault(x => x.Id == UserID);

                        // An unknown UserID changes nothing, yet the action still falls through to
                        // 200 OK.
                        if (user != null)
                        {
                            user.FirstName = FirstName;
                            user.LastName = LastName;
                            user.Email = Email;
                            // A null password or one made only of asterisks, such as "******",
                            // keeps the stored password; any other value, including an empty
                            // string, replaces it.
                            if (Password != null && !Regex.IsMatch(Password, "^[*]+$"))
                            {
                                user.Password = Password ?? "";
                            }
                            // only an admin may change the account type
                            if (Utilities.IsAdmin(HttpContext))
                            {
                                // Same mapping as AddUser: only the exact string "Admin" gives the
                                // Admin type.
                                user.Type = UserType == "Admin" ? BodyWornCamera.DAL.User.UserType.Admin : BodyWornCamera.DAL.User.UserType.User;
                            }
                            // Name and email are written for any caller who passed the check
                            // above; only Type depends on IsAdmin.
                            entities.SaveChanges();
                        }
                    }

                    return Ok();
                }

                // Reached when IsImpersonating is true for this UserID and IsAdmin is false.
                return BadRequest();
            }
            catch (Exception e)
            {
                Logger.Error(e, $"Failed to edit user with email: {Email}");
                return BadRequest();
            }
        }

        [RequiresAdmin]
        public IActionResult DeleteUser(int Id)
        {
            using (Entities entities = new Entities())
            {
                User user = entities.Users.FirstOrDefault(x => x.Id == Id);
                if (user != null)
                {
                    // Only shows the confirmation view; the row is removed by DeleteUserConfirmed.
                    return View(new UserWebModel
                    {
                        FirstName = user.FirstName,
                        LastName = user.LastName,
                        Email = user.Email,
                        UserType = user.Type,
                        User = user
                    });
                }
            }

            return NotFound();
        }

        [RequiresAdmin]
        [HttpPost]
        public IActionResult DeleteUserConfirmed(int Id)
        {
            try
            {
                using (Entities entities = new Entities())
                {
                    // If no user has that Id, FirstOrDefault yields null and the Remove call
                    // fails; the catch then logs the Id and returns 400.
                    entities.Users.Remove(entities.Users.FirstOrDefault(x => x.Id == Id));
                    entities.SaveChanges();
                }
                return Ok();
            }
            catch (Exception e)
            {
                Logger.Error(e, $"Failed to delete user with id: {Id}");
                return BadRequest();
            }
        }

        public IActionResult SelfAssignUser(int id)
        {
            // When IsImpersonating reports true for the requested id, the caller is sent to the
            // login page instead of seeing the account.
            if (Utilities.IsImpersonating(HttpContext, id))
            {
                return Utilities.RedirectToLogin();
            }

            using (Entities entities = new Entities())
            {
                User user = entities.Users.FirstOrDefault(x => x.Id == id);

                // create a usermodel from current user data
                var userModel = new UserWebModel()
                {
                    FirstName = user.FirstName,
                    LastName = user.LastName,
                    Email = user.Email,
                    UserType = user.Type,
                    User = user
                };

                // return the view with the usermodel
                return View(userModel);
            }
        }

        [RequiresAdmin]
        public IActionResult Settings()
        {
            using (Entities entities = new Entities())
            {
                // ToList runs the query first, and the Select then runs in memory; a
                // statement-bodied lambda cannot become an expression tree for the database
                // provider.
                return View(entities.GlobalSettings.ToList().Select(x =>
                {
                    return new SettingWebModel
                    {
                        GlobalSetting = x
                    };
                }).ToList());
            }
        }

        [RequiresAdmin]
        [HttpPost]
        public IActionResult Settings(string jsonSettingsWebModelList)
        {
            try
            {
                using (Entities entities = new Entities())
                {
                    // The whole settings list arrives as one JSON string; a null or malformed
                    // string makes deserialization throw, and the catch returns 400.
                    List<SettingWebModel> webModelList = JsonConvert.DeserializeObject<List<SettingWebModel>>(jsonSettingsWebModelList);
                    bool saveChanges = false;
                    foreach (SettingWebModel webModel in webModelList)
                    {
                        GlobalSetting setting = entities.GlobalSettings.FirstOrDefault(x => x.Id == webModel.GlobalSetting.Id);
                        // A row is updated only when it exists, its Id is not 7, the new value is
                        // not made only of asterisks, and the value differs from the stored one.
                        // For example, posting "****" keeps the stored value, and posting "abc"
                        // over "abc" is skipped. A null Value makes Regex.IsMatch throw, which
                        // ends in 400.
                        if (setting != null && setting.Id != 7 && !Regex.IsMatch(webModel.GlobalSetting.Value, "^[*]+$") && setting.Value != webModel.GlobalSetting.Value)
                        {
                            setting.Value = webModel.GlobalSetting.Value;
                            saveChanges = true;
                        }
                    }
                    if (saveChanges) // if any settings were updated save the database
                    {
                        entities.SaveChanges();
                    }
                    return Ok();
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, "Failed to update Kiosk Settings.");
                return BadRequest();
            }
        }

        [RequiresAdmin]
        public IActionResult Firmware()
        {
            using (Entities entities = new Entities())
            {
                // Sorting by Id and taking the last row gives the one with the highest Id; an
                // empty table falls through to the view with no model.
                Firmware firmware = entities.Firmwares.OrderBy(x => x.Id).LastOrDefault();
                if (firmware != null)
                {
                    return View(firmware);
                }
            }

            return View();
        }

        [RequiresAdmin]
        [HttpPost]
        [RequestSizeLimit(25000000)]
        public IActionResult FirmwareUpload(IFormCollection collection)
        {
            try
            {
                // Files are stored under the machine-wide application data folder in BWC\Firmware;
                // CreateDirectory also creates missing parent folders and does nothing if the
                // folder already exists.
                string storageTargetDirectoryPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BWC", "Firmware");
                _ = Directory.CreateDirectory(storageTargetDirectoryPath);
                // Only the first file of the form is used; a null collection or an empty file list
                // skips to the 422 at the end.
                var file = collection?.Files?.FirstOrDefault();
                if (file != null)
                {
                    // GetFileName keeps only the name part of the client-supplied name, and
                    // FileMode.Create overwrites an earlier upload with the same name.
                    var filename = Path.Combine(storageTargetDirectoryPath, Path.GetFileName(file.FileName));
                    using (var fileStream = new FileStream(filename, FileMode.Create))
                    {
                        file.CopyTo(fileStream);
                        byte[] array;
                        // Writing the file leaves the stream at its end, so it is rewound before
                        // being read back into one byte array that is reused for each camera's
                        // request.
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            // Set position and point to begining of the stream
                            fileStream.Position = 0;

                            // Copy stream to memory stream
                            fileStream.CopyTo(memoryStream);

                            array = memoryStream.ToArray();
                        }

                        using (Entities entities = new Entities())
                        {
                            // The three settings are looked up by name; if any one is missing, no
                            // camera is contacted and the action still returns 200.
                            var offloadServerSetting = entities.GlobalSettings.FirstOrDefault(x => x.Name == "OffloadServer");
                            if (offloadServerSetting != null)
                            {
                                var offloadServerUsernameSetting = entities.GlobalSettings.FirstOrDefault(x => x.Name == "OffloadServerUsername");
                                if (offloadServerUsernameSetting != null)
                                {
                                    var offloadServerPasswordSetting = entities.GlobalSettings.FirstOrDefault(x => x.Name == "OffloadServerPassword");
                                    if (offloadServerPasswordSetting != null)
                                    {
                                        // Digest credentials from the settings are registered for
                                        // the https root of the offload server. The certificate
                                        // callback decides by expiry alone: a certificate whose
                                        // NotAfter is earlier than the current UTC time is
                                        // rejected, and any other is accepted.
                                        HttpClient client = new HttpClient(new HttpClientHandler
                                        {
                                            ServerCertificateCustomValidationCallback = (message, cert, chain, errors) =>
                                            {
                                                if (cert.NotAfter < DateTime.UtcNow)
                                                {
                                                    return false;
                                                }
                                                return true; //Is valid
                                            },
                                            Credentials = new System.Net.CredentialCache {
                                                {
                                                    new Uri("https://"+offloadServerSetting.Value+"/"),
                                                    "Digest",
                                                    new System.Net.NetworkCredential (offloadServerUsernameSetting.Value, offloadServerPasswordSetting.Value)
                                                }
                                            }
                                        });
                                        HttpClient httpClient = client;

                                        httpClient = client;
                                        // Cameras are sent the package one after another; each
                                        // POST blocks on .Result until the server answers.
                                        List<Camera> cameras = entities.Cameras.ToList();
                                        foreach (Camera item in cameras)
                                        {
                                            using(var requestContent = new MultipartFormDataContent())
                                            {
                                                // Each request builds a fresh multipart body holding
                                                // the bytes under the form field "apkFile" with the
                                                // uploaded file name, because the using block
                                                // disposes the content after each send.
                                                requestContent.Add(new ByteArrayContent(array, 0, array.Length), "apkFile", file.FileName);

                                                // The target camera is chosen by its CameraID,
                                                // passed as the deviceId query parameter.
                                                var url = "https://" + offloadServerSetting.Value + "/api/dock_controller/v1/install_package?deviceId=" + item.CameraID;

                                                //Execute Request
                                                HttpResponseMessage postRequest = httpClient.PostAsync(url, requestContent).Result;

                                                // The first failing camera stops the loop: cameras
                                                // after it are not sent the package, and its status
                                                // code and message become the response.
                                                if (!postRequest.IsSuccessStatusCode)
                                                {
                                                    // The error body is parsed as JSON to read a
                                                    // description field, and the raw body text is used
                                                    // when that field is absent. A body that is not
                                                    // valid JSON makes DeserializeObject throw, which
                                                    // leads to the 502 path.
                                                    dynamic? content = JsonConvert.DeserializeObject(postRequest.Content.ReadAsStringAsync().Result);
                                                    string message = content?.description ?? postRequest.Content.ReadAsStringAsync().Result;

                                                    Logger.Error($"We encountered an error posting apk file data to edge vis: {postRequest.StatusCode}, {message}");
                                                    return StatusCode((int)postRequest.StatusCode, message);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Reached after all cameras succeed, when the camera table is empty, or
                        // when a setting is missing.
                        return Ok();
                    }
                }
            }
            catch (Exception e)
            {
                // Prefers the inner exception's message, since failures surfaced through .Result
                // arrive wrapped in an AggregateException.
                string errorMsg = e.InnerException?.Message ?? e.Message;
                Logger.Error("Exception while uploading firmware. " + errorMsg);
                return StatusCode(StatusCodes.Status502BadGateway, errorMsg);
            }

            // Reached only when no file was posted.
            return UnprocessableEntity("Failed to upload.");
        }
    }
}
