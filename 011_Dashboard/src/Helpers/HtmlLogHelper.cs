/*
 * Writes installer status into two HTML files under the all-users profile folder. createHtml adds
 * a whole HTML document to the completion file on every call, with a header that carries the time
 * and msg, and one table row for each qualifying command-line argument. createHtmlLog adds a row
 * of sender, msg and sub-message to the detail file, and writes a header document first when that
 * file is missing. Both methods share _locker, and both swallow every exception, so a failed write
 * leaves no log and raises no error.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

using Microsoft.Deployment.WindowsInstaller;

namespace Dashboard.Helpers
{
	/// <summary>
	/// This is a helper class for creating an html log
	/// </summary>
	public static class HtmlLogHelper 
    {
        /// <summary>
        /// Expanded once, when the class is first used, so later changes to the environment
        /// variable do not move the file.
        /// </summary>
        public static string SilentInstallerHtmlLogFileName = Environment.ExpandEnvironmentVariables("%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\SilentInstallComplete.html");
        public static string SilentHtmlLogFileName = Environment.ExpandEnvironmentVariables("%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\SilentInstallDetailLog.html");

        /// <summary>
        /// Shared by both methods, but it is held only while the FileStream is opened in append
        /// mode, not while the text is written.
        /// </summary>
        private static object _locker = new object();

        /// <summary>
        /// sender is not used; msg goes into both the page header and the status column of every
        /// row.
        /// </summary>
        public static void createHtml(string sender, string msg)
        {
            FileStream logFileStream;
            // GetCommandLineArgs returns the program path as its first element, so at least one
            // entry is always dropped below.
            string[] cmdArgs = Environment.GetCommandLineArgs();
            // The match ignores case and looks anywhere in each argument, but the branch only
            // drops the first two entries. For example ["app.exe", "/SOURCE:x", "/F:A"] becomes
            // ["/F:A"]; that lines up with the source argument only when it comes first.
            if (Environment.GetCommandLineArgs().Select(c => c.ToUpper()).Any(c => c.Contains("/SOURCE:")))
            {
                cmdArgs = cmdArgs.Skip(1).ToList().ToArray();
                cmdArgs = cmdArgs.Skip(1).ToList().ToArray();
            }
            else
            {
                cmdArgs = cmdArgs.Skip(1).ToList().ToArray();
            }
            try
            {
                // Appending to an existing file adds another complete html document after the
                // earlier ones, so the file grows by one page per call.
                if (!File.Exists(SilentInstallerHtmlLogFileName))
                {
                    logFileStream = new FileStream(SilentInstallerHtmlLogFileName, FileMode.Create);
                }
                else
                {
                    lock (_locker)
                    {
                        logFileStream = new FileStream(SilentInstallerHtmlLogFileName, FileMode.Append);
                    }
                }
                // Every write below goes through this writer, and it is disposed only after the
                // closing tags are written.
                StreamWriter logStreamWriter = new StreamWriter(logFileStream, System.Text.Encoding.UTF8);
                logStreamWriter.WriteLine("<html lang = \"en\">");
                logStreamWriter.WriteLine("<head>");
                logStreamWriter.WriteLine("<meta charset = \"utf-8\">");
                logStreamWriter.WriteLine("<style>");
                logStreamWriter.WriteLine("body {");
                logStreamWriter.WriteLine("padding-top:20px;background-color: #d6d6c2");
                logStreamWriter.WriteLine("}");
                logStreamWriter.WriteLine("table, th, td {");
                logStreamWriter.WriteLine("border: 1px solid black;background-color:#8a8a5c");
                logStreamWriter.WriteLine("border-collapse : collapse;");
                logStreamWriter.WriteLine("}");
                logStreamWriter.WriteLine("td.a {width:125px;} td.b{width:500px;} td.c{width:50px}");
                logStreamWriter.WriteLine("</style>");
                logStreamWriter.WriteLine("</head>");
                logStreamWriter.WriteLine("<body>");
                // DateTime.Now.ToString() follows the current culture, so the date format depends
                // on the machine.
                logStreamWriter.WriteLine("<h3> Silent Installation  Status : " + DateTime.Now.ToString() + ":  " + msg + "</h3>");
                logStreamWriter.WriteLine("<table>");
                logStreamWriter.WriteLine("<thead>");
                logStreamWriter.WriteLine("<tr>");
                logStreamWriter.WriteLine("<th> Date and time </th>");
                logStreamWriter.WriteLine("<th> Configuration options </th>");
                logStreamWriter.WriteLine("<th> Options selected </th>");
                logStreamWriter.WriteLine("<th>Status</th>");
                logStreamWriter.WriteLine("</tr>");
                logStreamWriter.WriteLine("</thead>");

                logStreamWriter.WriteLine("<tbody>");
                // Each argument is expected in key:value form; the key fills the options column
                // and the value fills the selected column.
                foreach (String fileName in cmdArgs)
                {
                    // Splits at the first colon only, so "-RenvenorInstallDirectory:C:\Apps" gives
                    // the key "-RenvenorInstallDirectory" and the value "C:\Apps".
                    string[] result1 = fileName.Split(new[] { ":" }, 2, StringSplitOptions.None);
                    // An argument with no colon gives one part and produces no row.
                    if (result1.Length < 2)
                    {
                        continue;
                    }
                    // The check is case-sensitive and matches "/F" anywhere in the key, which then
                    // gets a fixed label and skips TableHelper's mapping.
                    if (result1[0].Contains("/F"))
                    {
                        result1[0] = "Product selected For Install";
                    }
                    // The comparison is exact, so a value of "1" hides the row, while " 1" or "01"
                    // still shows it.
                    if (!result1[1].Equals("1"))
                    {
                        logStreamWriter.WriteLine("<tr>");
                        logStreamWriter.WriteLine("<td class='a'>" + DateTime.Now.ToString() + "</td>");
                        
                        // Writes the second cell, so it has to run after the time cell and before
                        // the value cell to keep the columns in order.
                        TableHelper(result1[0], logStreamWriter);
                        // The value and status cells both start with a dash, and neither is
                        // HTML-encoded.
                        logStreamWriter.WriteLine("<td class='b'>-" + result1[1] + "</td>");
                        logStreamWriter.WriteLine("<td class='b'>-" + msg + "</td>");
                        logStreamWriter.WriteLine("</tr>");
                    }
                    
                }
                logStreamWriter.WriteLine("</tbody>");
                logStreamWriter.WriteLine("</table>");
                logStreamWriter.WriteLine("</body>");
                logStreamWriter.WriteLine("<br></br><br></br>");
                logStreamWriter.WriteLine("</html>");
                // Disposing the writer flushes its buffered text to the stream before it closes.
                logStreamWriter.Dispose();
                logFileStream.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Compares keys without regard to case, and the leading dash is part of each key. A known
        /// key gets a readable label, and any other key is written as it stands, dash included.
        /// </summary>
        private static void TableHelper(string cellArg, StreamWriter streamWriter)
        {
            string cell = cellArg;
            if (cell.Equals("-VasServer", StringComparison.OrdinalIgnoreCase))
            {
                streamWriter.WriteLine("<td class='b'>victor Application Server IP/DNS</td>");
            }
            else if (cell.Equals("-RenvenorInstallDirectory", StringComparison.OrdinalIgnoreCase))
            {
                streamWriter.WriteLine("<td class='b'>Installation Directory</td>");
            }
            else if (cell.Equals("-VictorIntegrationOption", StringComparison.OrdinalIgnoreCase))
            {
                streamWriter.WriteLine("<td class='b'>Victor Client Options Chosen</td>");
            }
            else
            {
                streamWriter.WriteLine("<td class='b'>" + cell + "</td>");
            }
        }

        /// <summary>
        /// Takes the same Create-or-Append path as createHtml, but writes one row of sender, msg
        /// and submessge for each call.
        /// </summary>
        public static void createHtmlLog(string sender, string msg, string submessge)
        {
            try
            {
                FileStream logFileStream;
                // The first call writes a full document whose table has four empty header cells,
                // plus a first row without cell classes.
                if (!File.Exists(SilentHtmlLogFileName))
                {
                    logFileStream = new FileStream(SilentHtmlLogFileName, FileMode.Create);
                    StreamWriter logStreamWriter = new StreamWriter(logFileStream, System.Text.Encoding.UTF8);
                    logStreamWriter.WriteLine("<html lang = \"en\">");
                    logStreamWriter.WriteLine("<head>");
                    logStreamWriter.WriteLine("<meta charset = \"utf-8\">");
                    logStreamWriter.WriteLine("<style>");
                    logStreamWriter.WriteLine("body {");
                    logStreamWriter.WriteLine("padding-top:20px;background-color: #d6d6c2");
                    logStreamWriter.WriteLine("}");
                    logStreamWriter.WriteLine("table, th, td {");
                    logStreamWriter.WriteLine("background-color:#8a8a5c");
                    logStreamWriter.WriteLine("border-collapse : collapse;");
                    logStreamWriter.WriteLine("}");
                    logStreamWriter.WriteLine("td.a {width:125px;} td.b{width:500px;} td.c{width:50px}");
                    logStreamWriter.WriteLine("</style>");
                    logStreamWriter.WriteLine("</head>");
                    logStreamWriter.WriteLine("<body>");
                    logStreamWriter.WriteLine("<h3> Silent Installation Log : </h3>");
                    logStreamWriter.WriteLine("<table>");
                    logStreamWriter.WriteLine("<thead>");
                    logStreamWriter.WriteLine("<tr>");
                    // The header cells are left blank, so the columns have no titles.
                    logStreamWriter.WriteLine("<th>  </th>");
                    logStreamWriter.WriteLine("<th>  </th>");
                    logStreamWriter.WriteLine("<th>  </th>");
                    logStreamWriter.WriteLine("<th> </th>");
                    logStreamWriter.WriteLine("</tr>");
                    logStreamWriter.WriteLine("</thead>");

                    logStreamWriter.WriteLine("<tbody>");
                    logStreamWriter.WriteLine("<tr>");
                    logStreamWriter.WriteLine("<td >" + DateTime.Now.ToString() + "</td>");
                    logStreamWriter.WriteLine("<td >" + sender + "</td>");
                    logStreamWriter.WriteLine("<td >" + msg + "</td>");
                    logStreamWriter.WriteLine("<td >" + submessge + "</td>");
                    logStreamWriter.WriteLine("</tr>");
                    logStreamWriter.WriteLine("</tbody>");
                    logStreamWriter.WriteLine("</table>");
                    logStreamWriter.WriteLine("</body>");
                    logStreamWriter.WriteLine("<br></br>");
                    logStreamWriter.WriteLine("</html>");
                    logStreamWriter.Dispose();
                    logFileStream.Close();
                }
                else
                {
                    lock (_locker)
                    {
                        logFileStream = new FileStream(SilentHtmlLogFileName, FileMode.Append);
                    }
                }
                // This path writes a row and then closing tags again, so each appended entry ends
                // with its own tbody, table, body and html closing tags.
                StreamWriter logStreamWriterAppend = new StreamWriter(logFileStream, System.Text.Encoding.UTF8);
                logStreamWriterAppend.WriteLine("<tr>");
                logStreamWriterAppend.WriteLine("<td class='a'>" + DateTime.Now.ToString() + "</td>");
                logStreamWriterAppend.WriteLine("<td class='a'>" + sender + "</td>");
                // As in createHtml, the text cells get a leading dash and are written without HTML
                // encoding.
                logStreamWriterAppend.WriteLine("<td class='b'>-" + msg + "</td>");
                logStreamWriterAppend.WriteLine("<td class='b'>-" + submessge + "</td>");
                logStreamWriterAppend.WriteLine("</tr>");
                logStreamWriterAppend.WriteLine("</tbody>");
                logStreamWriterAppend.WriteLine("</table>");
                logStreamWriterAppend.WriteLine("</body>");
                logStreamWriterAppend.WriteLine("<br></br>");
                logStreamWriterAppend.WriteLine("</html>");
                // Disposing the writer flushes its buffer. Any exception thrown here or above is
                // swallowed by the empty catch.
                logStreamWriterAppend.Dispose();
                logFileStream.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
