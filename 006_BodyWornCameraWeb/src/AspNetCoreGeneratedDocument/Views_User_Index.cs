/*
 * Renders the users list page: a header with an add-user button graphic, a four-column table with
 * one row per user ordered by account Id, and a Scripts section whose two functions fetch edit or
 * add markup by GET and swap it into the #modal element. ExecuteAsync writes fixed markup and
 * per-user values strictly in document order, so moving any write call moves its output. The add
 * button's onclick and every row's settingsClick tie the markup to the script functions by name.
 * The script URLs come from the injected Url helper, which must be set before ExecuteAsync runs.
 * Warning 1591 is silenced here because the public members have no XML documentation.
 */
#pragma warning disable 1591
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCoreGeneratedDocument.Views_User_Index), @"mvc.1.0.view", @"/Views/User/Index.cshtml")]

namespace AspNetCoreGeneratedDocument
{
    #nullable restore
    using global::System.Linq;
    using global::Microsoft.AspNetCore.Mvc;
    /// <summary>
    /// Registers the page under its view path as identifier, which is how the view is located when
    /// the User Index view is requested.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/User/Index.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_User_Index : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<System.Collections.Generic.List<BodyWornCamera.Web.Models.UserWebModel>>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Each write appends to the page output in call order, so the HTML structure depends on
        /// the exact sequence of literal and value writes below.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // The title is stored in ViewData rather than written to output, so it is available to
            // whatever renders around this body.
            ViewData["Title"] = "Users Page";
            // Opens the list container, the header row with the add-user graphic wired to
            // addUserClick, and the table head with Name, User Type, Username and an unlabeled
            // actions column, leaving tbody open for the rows below.
            WriteLiteral("<div id=\"listUsers\">\r\n    <div class=\"row\">\r\n        <div class=\"col-sm-6\"><span class=\"ListTitle\">Users</span></div>\r\n        <div class=\"col-sm-6\" style=\"padding:32px;text-align:right;\">\r\n            <div style=\"margin-right:100px;\">\r\n                <svg onclick=\"addUserClick()\" width=\"167\" height=\"36\" viewBox=\"0 0 167 36\" fill=\"none\" xmlns=\"http://www.w3.org/2000/svg\">\r\n                    <rect width=\"167\" height=\"36\" rx=\"4\" fill=\"white\" />\r\n                    <path d=\"M24.9091 18.0001C26.3155 18.0001 27.4545 16.861 27.4545 15.4546C27.4545 14.0483 26.3155 12.9092 24.9091 12.9092C23.5027 12.9092 22.3636 14.0483 22.3636 15.4546C22.3636 16.861 23.5027 18.0001 24.9091 18.0001ZM19.1818 16.7274V14.8183H17.9091V16.7274H16V18.0001H17.9091V19.9092H19.1818V18.0001H21.0909V16.7274H19.1818ZM24.9091 19.2728C23.21 19.2728 19.8182 20.1255 19.8182 21.8183V23.091H30V21.8183C30 20.1255 26.6082 19.2728 24.9091 19.2728Z\" fill=\"#2196F3\" />\r\n                    <path d=\"M44.583 20.6826H40.7275L39.9209 23H38.123L41.8828 13.0469H43.4346L47.2012 23H45.3965L44.583 20.6826ZM41.2129 19.2881H44.0977L42.6553 15.1592L41.2129 19.2881ZM49.5859 23V13.0469H52.5254C53.4049 13.0469 54.1842 13.2428 54.8633 13.6348C55.5469 14.0267 56.0755 14.5827 56.4492 15.3027C56.8229 16.0228 57.0098 16.8477 57.0098 17.7773V18.2764C57.0098 19.2197 56.8206 20.0492 56.4424 20.7646C56.0687 21.4801 55.5332 22.0316 54.8359 22.4189C54.1432 22.8063 53.348 23 52.4502 23H49.5859ZM51.3154 14.4414V21.6191H52.4434C53.3503 21.6191 54.0452 21.3366 54.5283 20.7715C55.016 20.2018 55.2643 19.3861 55.2734 18.3242V17.7705C55.2734 16.6904 55.0387 15.8656 54.5693 15.2959C54.0999 14.7262 53.4186 14.4414 52.5254 14.4414H51.3154ZM59.9824 23V13.0469H62.9219C63.8014 13.0469 64.5807 13.2428 65.2598 13.6348C65.9434 14.0267 66.472 14.5827 66.8457 15.3027C67.2194 16.0228 67.4062 16.8477 67.4062 17.7773V18.2764C67.4062 19.2197 67.2171 20.0492 66.8389 20.7646C66.4652 21.4801 65.9297 22.0316 65.2324 22.4189C64.5397 22.8063 63.7445 23 62.8467 23H59.9824ZM61.7119 14.4414V21.6191H62.8398C63.7467 21.6191 64.4417 21.3366 64.9248 20.7715C65.4124 20.2018 65.6608 19.3861 65.6699 18.3242V17.7705C65.6699 16.6904 65.4352 15.8656 64.9658 15.2959C64.4964 14.7262 63.8151 14.4414 62.9219 14.4414H61.7119ZM83.0107 23H81.2812L76.8447 15.9385V23H75.1152V13.0469H76.8447L81.2949 20.1357V13.0469H83.0107V23ZM92.1221 18.5566H88.0342V21.6191H92.8125V23H86.3047V13.0469H92.7646V14.4414H88.0342V17.1895H92.1221V18.5566ZM103.277 20.5391L104.809 13.0469H106.524L104.228 23H102.573L100.68 15.7334L98.7451 23H97.084L94.7871 13.0469H96.5029L98.0479 20.5254L99.9482 13.0469H101.397L103.277 20.5391ZM121.056 13.0469V19.6982C121.056 20.7555 120.716 21.5941 120.037 22.2139C119.363 22.8291 118.463 23.1367 117.337 23.1367C116.198 23.1367 115.293 22.8337 114.623 22.2275C113.953 21.6169 113.618 20.7715 113.618 19.6914V13.0469H115.341V19.7051C115.341 20.3704 115.509 20.8786 115.847 21.2295C116.184 21.5804 116.681 21.7559 117.337 21.7559C118.668 21.7559 119.333 21.054 119.333 19.6504V13.0469H121.056ZM129.36 20.4365C129.36 19.999 129.205 19.6618 128.896 19.4248C128.59 19.1878 128.036 18.9486 127.234 18.707C126.432 18.4655 125.794 18.1966 125.32 17.9004C124.413 17.3307 123.96 16.5879 123.96 15.6719C123.96 14.8698 124.286 14.209 124.938 13.6895C125.594 13.1699 126.444 12.9102 127.487 12.9102C128.18 12.9102 128.798 13.0378 129.34 13.293C129.882 13.5482 130.308 13.9128 130.618 14.3867C130.928 14.8561 131.083 15.3779 131.083 15.9521H129.36C129.36 15.4326 129.196 15.027 128.868 14.7354C128.545 14.4391 128.08 14.291 127.474 14.291C126.909 14.291 126.469 14.4118 126.154 14.6533C125.844 14.8949 125.689 15.2321 125.689 15.665C125.689 16.0296 125.858 16.335 126.195 16.5811C126.533 16.8226 127.089 17.0596 127.863 17.292C128.638 17.5199 129.26 17.7819 129.729 18.0781C130.199 18.3698 130.543 18.707 130.762 19.0898C130.98 19.4681 131.09 19.9124 131.09 20.4229C131.09 21.2523 130.771 21.9131 130.133 22.4053C129.499 22.8929 128.638 23.1367 127.549 23.1367C126.829 23.1367 126.166 23.0046 125.56 22.7402C124.958 22.4714 124.489 22.1022 124.151 21.6328C123.819 21.1634 123.652 20.6165 123.652 19.9922H125.382C125.382 20.5573 125.569 20.9948 125.942 21.3047C126.316 21.6146 126.852 21.7695 127.549 21.7695C128.15 21.7695 128.602 21.6488 128.902 21.4072C129.208 21.1611 129.36 20.8376 129.36 20.4365ZM139.675 18.5566H135.587V21.6191H140.365V23H133.857V13.0469H140.317V14.4414H135.587V17.1895H139.675V18.5566ZM146.681 19.165H144.753V23H143.023V13.0469H146.523C147.672 13.0469 148.558 13.3044 149.183 13.8193C149.807 14.3343 150.119 15.0794 150.119 16.0547C150.119 16.7201 149.957 17.2783 149.634 17.7295C149.315 18.1761 148.868 18.5202 148.294 18.7617L150.529 22.9111V23H148.677L146.681 19.165ZM144.753 17.7773H146.53C147.114 17.7773 147.569 17.6315 147.897 17.3398C148.226 17.0436 148.39 16.6403 148.39 16.1299C148.39 15.5967 148.237 15.1842 147.932 14.8926C147.631 14.6009 147.18 14.4505 146.578 14.4414H144.753V17.7773Z\" fill=\"#2196F3\" />\r\n                </svg>\r\n            </div>\r\n        </div>\r\n    </div>\r\n    <div class=\"row\">\r\n        <div class=\"col-sm-12\">\r\n            <table id=\"userTable\" style=\"width: 100%; table-layout: fixed; min-width: 850px;\" class=\"table\">\r\n                <thead>\r\n                    <tr class=\"tableRow\">\r\n                        <th style=\"width:280px;\">Name</th>\r\n                        <th style=\"width:280px;\">User Type</th>\r\n                        <th>Username</th>\r\n                        <th style=\"width:100px;\"></th>\r\n                    </tr>\r\n                </thead>\r\n                <tbody>\r\n");
#nullable restore
#line 36 "C:\Projects\BWC\ArchivedBWC\BWC\Web\Views\User\Index.cshtml"
                      // An empty list gets a single placeholder row spanning all four columns; the
                      // foreach that follows then runs zero times, so the body holds only that
                      // row.
                      if (Model.Count == 0)
                      {

#line default
#line hidden
#nullable disable
            // The colspan of 4 matches the four header cells so the message spans the full table
            // width.
            WriteLiteral("                        <tr class=\"tableRow\">\r\n                            <td colspan=\"4\"><center>No available users in the system.</center></td>\r\n                        </tr>\r\n");
#nullable restore
#line 40 "C:\Projects\BWC\ArchivedBWC\BWC\Web\Views\User\Index.cshtml"
                      }

#line default
#line hidden
#nullable disable

#nullable restore
#line 41 "C:\Projects\BWC\ArchivedBWC\BWC\Web\Views\User\Index.cshtml"
                       // Rows are sorted by the nested User.Id, not by list order; for example,
                       // users with Ids 5 then 2 render as 2 then 5, and OrderBy keeps equal Ids
                       // in their original order.
                       foreach (var user in Model.OrderBy(x => x.User.Id))
                      {

#line default
#line hidden
#nullable disable
            // Starts the row and its first cell, which holds first and last name joined by one
            // space.
            WriteLiteral("                        <tr class=\"tableRow\">\r\n                            <td>");
#nullable restore
#line 43 "C:\Projects\BWC\ArchivedBWC\BWC\Web\Views\User\Index.cshtml"
                           // Write HTML-encodes the string, so characters such as < in a name show
                           // as text instead of markup.
                           Write(user.FirstName);

#line default
#line hidden
#nullable disable
            // The separating space is written even when a name part is empty.
            WriteLiteral(" ");
#nullable restore
#line 43 "C:\Projects\BWC\ArchivedBWC\BWC\Web\Views\User\Index.cshtml"
                                        Write(user.LastName);

#line default
#line hidden
#nullable disable
            WriteLiteral("</td>\r\n                            <td>");
#nullable restore
#line 44 "C:\Projects\BWC\ArchivedBWC\BWC\Web\Views\User\Index.cshtml"
                           // Only KioskAdmin is shown as Kiosk Admin; every other UserType value,
                           // including any added later, is shown as Camera Wearer.
                           Write(user.UserType == global::BodyWornCamera.DAL.User.UserType.KioskAdmin ? "Kiosk Admin" : "Camera Wearer");

#line default
#line hidden
#nullable disable
            WriteLiteral("</td>\r\n                            <td>");
#nullable restore
#line 45 "C:\Projects\BWC\ArchivedBWC\BWC\Web\Views\User\Index.cshtml"
                           // The username comes from the nested User object, while the names above
                           // come from the web model itself.
                           Write(user.User.Username);

#line default
#line hidden
#nullable disable
            // The actions cell's svg tag is left open so the onclick attribute can be written into
            // it next.
            WriteLiteral("</td>\r\n                            <td>\r\n                                <svg width=\"40\" height=\"36\" viewBox=\"0 0 40 36\" fill=\"none\"");
            // The attribute is written in pieces: opened with a single-quote prefix, filled by the
            // three value writes below, which match the final count of 3, then closed.
            BeginWriteAttribute("onclick", " onclick='", 6488, "'", 6535, 3);
            // The literal opens a double-quoted JavaScript string inside the single-quoted
            // attribute, so the Id reaches settingsClick as a string.
            WriteAttributeValue("", 6498, "settingsClick(\"", 6498, 15, true);
#nullable restore
#line 47 "C:\Projects\BWC\ArchivedBWC\BWC\Web\Views\User\Index.cshtml"
// The only non-literal piece; for a user with Id 7 the finished attribute reads
// onclick='settingsClick("7")'.
WriteAttributeValue("", 6513, user.User.Id, 6513, 20, false);

#line default
#line hidden
#nullable disable
            // Closes the JavaScript string and the call before the attribute's closing quote is
            // written.
            WriteAttributeValue("", 6533, "\")", 6533, 2, true);
            // Must follow all the value writes, since it writes the closing single quote.
            EndWriteAttribute();
            // Completes the svg tag and the row; the graphic is only the click target and carries
            // no data of its own.
            WriteLiteral(" xmlns=\"http://www.w3.org/2000/svg\">\r\n                                    <rect width=\"40\" height=\"36\" rx=\"4\" fill=\"white\" />\r\n                                    <path d=\"M20 14C21.1 14 22 13.1 22 12C22 10.9 21.1 10 20 10C18.9 10 18 10.9 18 12C18 13.1 18.9 14 20 14ZM20 16C18.9 16 18 16.9 18 18C18 19.1 18.9 20 20 20C21.1 20 22 19.1 22 18C22 16.9 21.1 16 20 16ZM20 22C18.9 22 18 22.9 18 24C18 25.1 18.9 26 20 26C21.1 26 22 25.1 22 24C22 22.9 21.1 22 20 22Z\" fill=\"#2196F3\" />\r\n                                </svg>\r\n                            </td>\r\n                        </tr>\r\n");
#nullable restore
#line 51 "C:\Projects\BWC\ArchivedBWC\BWC\Web\Views\User\Index.cshtml"
                      }

#line default
#line hidden
#nullable disable
            // Closes tbody, the table and both containers opened at the top, so the empty and
            // non-empty cases both end with balanced markup.
            WriteLiteral("                </tbody>\r\n            </table>\r\n        </div>\r\n    </div>\r\n</div>\r\n");
            // The script block is registered as the named section Scripts instead of being written
            // inline, so it appears only where that section is rendered.
            DefineSection("Scripts", async() => {
                // settingsClick builds its URL by appending a slash and the user Id to the
                // resolved EditUser action URL.
                WriteLiteral("\r\n    <script>\r\n        function settingsClick(UserID) {\r\n            $.ajax({\r\n                url: \"");
#nullable restore
#line 60 "C:\Projects\BWC\ArchivedBWC\BWC\Web\Views\User\Index.cshtml"
                 // For example, if the action resolves to /User/EditUser, a click on Id 7 requests
                 // /User/EditUser/7.
                 Write(Url.Action("EditUser", "User"));

#line default
#line hidden
#nullable disable
                // replaceWith removes the current #modal element, so the returned markup must
                // itself contain an element with id modal; otherwise the show call and any later
                // click find nothing to replace.
                WriteLiteral("/\" + UserID,\r\n                type: \"GET\",\r\n                success: function (data)\r\n                {\r\n                    $(\'#modal\').replaceWith(data);\r\n                    $(\'#modal\').show();\r\n                }\r\n            });\r\n        }\r\n        function addUserClick() {\r\n            $.ajax({\r\n                url: \"");
#nullable restore
#line 72 "C:\Projects\BWC\ArchivedBWC\BWC\Web\Views\User\Index.cshtml"
                 // addUserClick requests the AddUser action URL as is, with no Id appended.
                 Write(Url.Action("AddUser", "User"));

#line default
#line hidden
#nullable disable
                // Uses the same replace-then-show steps as settingsClick, so both dialogs share
                // the single #modal placeholder and only one can be on the page at a time.
                WriteLiteral("\",\r\n                type: \"GET\",\r\n                success: function (data)\r\n                {\r\n                    $(\'#modal\').replaceWith(data);\r\n                    $(\'#modal\').show();\r\n                }\r\n            });\r\n        }\r\n    </script>\r\n");
            }
            );
        }
        #pragma warning restore 1998
        /// <summary>
        /// Properties marked for injection are assigned by the framework when the page is
        /// activated; default! only quiets the null warning until then.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        #nullable disable
        #nullable restore
        /// <summary>
        /// Url is the only injected helper the body uses, for the two action URLs in the Scripts
        /// section.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;
        #nullable disable
        #nullable restore
        /// <summary>
        /// Available to the page for invoking view components, though the body above makes no use
        /// of it.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;
        #nullable disable
        #nullable restore
        /// <summary>
        /// Offers JSON serialization to the page; the scripts above embed no serialized data.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        #nullable disable
        #nullable restore
        /// <summary>
        /// Typed to the same List of UserWebModel as the page model, so helper expressions would be
        /// checked against that type.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<System.Collections.Generic.List<BodyWornCamera.Web.Models.UserWebModel>> Html { get; private set; } = default!;
        #nullable disable
    }
}
#pragma warning restore 1591
