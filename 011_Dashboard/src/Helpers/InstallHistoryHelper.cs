/*
 * Keeps an XML record of product installs and removals under the all-users profile. The root
 * InstalledProducts has two sections: InstallHistory gains one Product entry per recorded action,
 * and CurrentInstall has its entry for a ProductID replaced on each save. The constructor fixes
 * the file path and creates an empty skeleton file if none exists. RecordInstallerAction is the
 * entry point and routes by InstallAction to RecordInstall or RecordRemoval, which both write
 * through SaveInstallXml. Each step reloads the file and saves it again, so changes reach disk at
 * once, and failures are logged and swallowed rather than thrown to callers.
 */
using Dashboard.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Dashboard.Helpers
{
    public class InstallHistoryHelper
    {
        /// <summary>
        /// Absolute path of the history file, set once in the constructor; every other method loads
        /// the document fresh from this path instead of caching it.
        /// </summary>
        String _installHistoryXml;

        #region Constructor
        public InstallHistoryHelper()
        {
            // The folder must already exist, since CreateInstallHistoryXmlFile only saves the file
            // and, if saving fails, only logs.
            _installHistoryXml = Environment.ExpandEnvironmentVariables(@"%ALLUSERSPROFILE%\Renvenor\InstallerTemp\InstallHistory.xml");
            // An existing file is used as it is; only a missing file gets the empty skeleton.
            if (!File.Exists(_installHistoryXml))
            {
                CreateInstallHistoryXmlFile();
            }
        }
        #endregion

        /// <summary>
        /// Call to record the state of anything attempted to install. This will record installs and removals.
        /// </summary>
        /// <param name="installattempt"></param>
        /// <param name="currentinstallstate"></param>
        public void RecordInstallerAction(ProductInstallState installattempt, ProductInstallState currentinstallstate)
        {
            try
            {
                // Install, Upgrade and New all count as installs; the comparison is
                // case-sensitive, and any other value, including null, records nothing.
                if (installattempt.InstallAction == "Install" || installattempt.InstallAction == "Upgrade" || installattempt.InstallAction == "New")
                {
                    RecordInstall(installattempt, currentinstallstate);
                }
                else if (installattempt.InstallAction == "Remove")
                {
                    RecordRemoval(installattempt, currentinstallstate);
                }
            }
            catch (Exception ex)
            {
                LogHelper.log("InstallHistoryHelper", "Failed to RecordInstallerAction. Exception " + ex.Message);
            }
        }

        /// <summary>
        /// Save install states to the install history XML.
        /// </summary>
        /// <param name="installAttempt">This is the state of the install attempt.</param>
        /// <param name="currentInstallState">This is the state of the install.</param>
        private void RecordInstall(ProductInstallState installAttempt, ProductInstallState currentInstallState)
        {
            try
            {
                // The attempt is appended to the history first, then the current state replaces
                // that product's CurrentInstall entry; SaveInstallXml logs its own failures, so
                // the second save still runs if the first fails.
                SaveInstallXml("InstallHistory", installAttempt);
                SaveInstallXml("CurrentInstall", currentInstallState);
            }
            catch (Exception ex)
            {
                LogHelper.log("InstallHistoryHelper", "Failed to RecordInstall. Exception " + ex.Message);
            }
        }

        /// <summary>
        /// Save state of product removal to install History XML. 
        /// </summary>
        /// <param name="installAttempt">The state of the product removal attempt.</param>
        /// <param name="currentInstallState">the current state of the product install.</param>
        private void RecordRemoval(ProductInstallState installattempt, ProductInstallState currentInstallState)
        {
            try
            {
                // The removal attempt goes into history whatever its result.
                SaveInstallXml("InstallHistory", installattempt);
                // CurrentInstall is only changed when the removal reported success (0); a failed
                // removal leaves the current entry as it was.
                if (currentInstallState.InstallResult == 0)
                {
                    // If the product still reads as installed, its InstallDate and InstallLog are
                    // copied from a matching successful history entry before its CurrentInstall
                    // entry is rewritten, so the current record keeps the original install
                    // details.
                    if (currentInstallState.Installed)
                    {
                        FindInstallStateInHistory(currentInstallState);
                        SaveInstallXml("CurrentInstall", currentInstallState);
                    }
                    else
                    {
                        //Finding the node so that it can be deleted
                        var doc = XDocument.Load(_installHistoryXml);
                        // Matches CurrentInstall products on the ProductID attribute, compared
                        // with the string form of the removed product's ID.
                        var productNodes = doc.
                            Descendants("CurrentInstall").
                            Descendants("Products").
                            Descendants("Product").
                            Select(node => new { node, attr = node.Attribute("ProductID") }).
                            Where(a => a.attr != null && a.attr.Value == installattempt.ProductID.ToString()).
                            Select(a => a.node);

                        if (productNodes != null && productNodes.Count() > 0)
                        {
                            try
                            {
                                // ToList takes a snapshot of the lazy query before removing, so
                                // detaching nodes does not disturb the walk over the tree.
                                productNodes.ToList().ForEach(x => x.Remove());
                                doc.Save(_installHistoryXml);
                            }
                            catch (Exception ex)
                            {
                                LogHelper.log("InstallHistoryHelper", "Failed to remove product from CurrentInstall.  Exception " + ex.Message);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.log("InstallHistoryHelper", "Failed to RecordInstall. Exception " + ex.Message);
            }
        }

        /// <summary>
        /// Save the install state to the install History Xml file.
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="installstate"></param>
        private void SaveInstallXml(String parentNode, ProductInstallState installstate)
        {
            // A null state returns at once without writing anything; displayName is kept only for
            // the log messages below.
            String displayName = String.Empty;
            if (installstate != null)
            {
                displayName = installstate.DisplayName;
            }
            else
                return;

            #region remove existing node
            // Only CurrentInstall entries are replaced; InstallHistory only accumulates, so three
            // actions on one product leave three history entries.
            if (!String.IsNullOrEmpty(parentNode) && String.Compare(parentNode, "CurrentInstall") == 0)
            {
                try
                {
                    // This pass loads and saves its own copy of the document; the add step below
                    // reloads the file, so it sees the entry already removed.
                    var doc = XDocument.Load(_installHistoryXml);
                    var existingNode = doc.
                        Descendants("CurrentInstall"). //grab current install
                        Descendants("Products"). //find products
                        Descendants("Product").
                        Select(node => new { node, attr = node.Attribute("ProductID") }). //combine results
                        Where(a => a.attr != null && a.attr.Value == installstate.ProductID.ToString()). //find the product we're looking for 
                        Select(a => a.node);

                    if (existingNode != null && existingNode.Count() > 0)
                    {
                        existingNode.ToList().ForEach(x => x.Remove());
                        doc.Save(_installHistoryXml);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.log("InstallHistoryHelper", "Failed to remove node for " + displayName + " Exception " + ex.Message);
                }
            }

            #endregion

            try
            {
                var doc = XDocument.Load(_installHistoryXml);

                // Picks the Products element whose parent has the given name; First throws if that
                // section is missing, and the catch below logs it.
                var productNode = doc.Descendants("Products").Where(node => node.Parent.Name == parentNode);
                var product = new XElement("Product", new XAttribute("DisplayName", installstate.DisplayName), new XAttribute("ProductID", installstate.ProductID.ToString()));
                productNode.First().Add(product);

                // A minor version of 0 is written as "00", so version 5.0 is stored with
                // MinorVersion 00, while 5.12 stays "12"; FindInstallStateInHistory applies the
                // same mapping when matching. The Installed flag is stored as "true" or "false".
                product.Add(new XElement("MajorVersion", installstate.MajorVersion.ToString()),
                        new XElement("MinorVersion", installstate.MinorVersion.ToString() == "0" ? "00" : installstate.MinorVersion.ToString()),
                        new XElement("Build", installstate.Build.ToString()),
                        new XElement("Revision", installstate.Revision.ToString()),
                        new XElement("ServicePack", installstate.ServicePack),
                        new XElement("CriticalUpdate", installstate.CriticalUpdate),
                        new XElement("InstallDate", installstate.InstallDate),
                        new XElement("InstallLog", installstate.InstallLog),
                        new XElement("InstallAction", installstate.InstallAction),
                        new XElement("InstallState", installstate.Installed),
                        new XElement("InstallResult", installstate.InstallResult));

                doc.Save(_installHistoryXml);
            }
            catch (Exception ex)
            {
                string message = "Unable to save InstallState for product";
                message += String.IsNullOrEmpty(displayName) ? "" : displayName;
                if (ex != null)
                {
                    message += "Exception: \n";
                    message += ex.ToString();
                }
                LogHelper.log("InstallHistoryHelper SaveInstallXml", message);
            }
        }

        /// <summary>
        /// Creates the Install History XML File and populates it with the xml data structure.
        /// </summary>
        private void CreateInstallHistoryXmlFile()
        {
            // Builds InstalledProducts containing CurrentInstall and InstallHistory, each with one
            // empty Products element, which is the shape every query in this class expects.
            try
            {
                //Create the XML data structure.
                var doc = new XDocument(new XDeclaration("1.0", "UTF-8", "yes"));
                doc.Add(new XElement("InstalledProducts"));

                XElement currentInstall = new XElement("CurrentInstall");
                XElement installHistory = new XElement("InstallHistory");

                doc.Element("InstalledProducts").Add(currentInstall, installHistory);

                currentInstall.Add(new XElement("Products"));
                installHistory.Add(new XElement("Products"));

                doc.Save(_installHistoryXml);
            }
            catch (Exception ex)
            {
                LogHelper.log("InstallHistoryHelper", "Unable to create InstallHistoryXml File. Exception " + ex.Message);

            }
        }

        /// <summary>
        /// Attempts to find state in InstallHistory so install date and log can be popualated.
        /// </summary>
        /// <param name="installState">The install state created after uninstall verification.</param>
        private void FindInstallStateInHistory(ProductInstallState installState)
        {
            //Finding the node that provice the information that will be used to verify the current install state.
            var productNodes = XDocument.Load(_installHistoryXml).
                Descendants("InstallHistory"). //grab InstallHistory
                Descendants("Products"). //find products
                Descendants("Product").
                Select(node => new { node, attr = node.Attribute("ProductID") }). //combine results
                Where(a => a.attr != null && a.attr.Value == installState.ProductID.ToString()). //find the product we're looking for 
                Select(a => a.node).
                Where(node => (string)node.Element("InstallResult") == "0" && //install was successful
                            (string)node.Element("InstallState") == "true" && //installed
                            (string)node.Element("MajorVersion") == installState.MajorVersion.ToString() &&
                            (string)node.Element("MinorVersion") == (installState.MinorVersion.ToString() == "0" ? "00" : installState.MinorVersion.ToString()) &&
                            (string)node.Element("Build") == installState.Build.ToString() &&
                            (string)node.Element("Revision") == installState.Revision.ToString() &&
                            (string)node.Element("ServicePack") == installState.ServicePack &&
                            (string)node.Element("CriticalUpdate") == installState.CriticalUpdate);

            // A history entry matches only if it was a successful install (result "0", state
            // "true") with the same major, minor (with the "00" mapping), build, revision, service
            // pack and critical update; if none match, InstallDate and InstallLog stay unchanged.
            if (productNodes != null && productNodes.Count() > 0)
            {
                // The first match in document order wins, which is the oldest recorded entry,
                // since new entries are appended at the end.
                installState.InstallDate = productNodes.FirstOrDefault().Element("InstallDate").Value;
                installState.InstallLog = productNodes.FirstOrDefault().Element("InstallLog").Value;
            }
        }


    }
}
