/*
 * Shows the license agreement in a rich text box, lets the user switch its language, print it, and
 * accept or decline it. The constructor queues LoadEula on the UI dispatcher. LoadEula picks an
 * RTF file under Global.RootFolder for the current _eulaCulture, falling back from the full
 * culture name to the two-letter language and then to a neutral file. It also shows a CouchDB
 * backup overlay when that prerequisite is flagged. Agree sets Global.HasAgreedToEula and raises
 * NextScreen, Decline raises BackScreen, and the language toggle flips _eulaCulture, updates the
 * bound label text and reloads.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;
using Dashboard.Helpers;
using Dashboard.Models;
using Dashboard.Properties;

namespace Dashboard.Views
{
    /// <summary>
    /// Interaction logic for EulaDisplayPage.xaml
    /// </summary>
    public partial class EulaDisplayPage : ICommonEvents
    {
        public event NextScreenEventHandler NextScreen;
        public event BackScreenEventHandler BackScreen;
        /// <summary>
        /// Formatted with a culture name. For example, "fr-CA" gives EULA\EULA.fr-CA.rtf, and the
        /// two-letter fallback gives EULA\EULA.fr.rtf.
        /// </summary>
        private const string EULA_RELATIVE_PATH_CULTURE = "EULA\\EULA.{0}.rtf";
        private const string EULA_RELATIVE_PATH = "EULA.rtf";
        private const int ENGLISH_US_CULTURE = 1033;
        private CultureInfo _eulaCulture = Properties.Resources.Culture;
        /// <summary>
        /// Label text names the language the toggle switches to, not the one on screen. It starts
        /// as the parent of en-US, which is "English".
        /// </summary>
        private string _changeEulaLanguageText = new CultureInfo(ENGLISH_US_CULTURE).Parent.NativeName;

        /// <summary>
        /// Appends the whole of the source document at the end of the target by round-tripping it
        /// through an RTF stream.
        /// </summary>
        public static void AddDocument(FlowDocument from, FlowDocument to)
        {
            var source = new TextRange(from.ContentStart, from.ContentEnd);

            var stream = new MemoryStream();

            // Saving runs through Invoke so the source TextRange is read on the UI thread. The
            // stream must then be rewound before loading.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                new Action(() => source.Save(stream, DataFormats.Rtf)));

            stream.Seek(0, SeekOrigin.Begin);

            // An empty range at ContentEnd makes Load insert after the existing content instead of
            // replacing it.
            var dest = new TextRange(to.ContentEnd, to.ContentEnd);

            dest.Load(stream, DataFormats.Rtf);
        }
        /// <summary>
        /// Same append as AddDocument but for a single block, using XamlPackage. A null block
        /// leaves the target unchanged.
        /// </summary>
        public static void AddBlock(Block from, FlowDocument to)
        {
            if (from != null)
            {
                var source = new TextRange(from.ContentStart, from.ContentEnd);

                var stream = new MemoryStream();

                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                    new Action(() => source.Save(stream, DataFormats.XamlPackage)));

                stream.Position = 0;

                var dest = new TextRange(to.ContentEnd, to.ContentEnd);

                dest.Load(stream, DataFormats.XamlPackage);
            }
        }

        public EulaDisplayPage()
        {
            InitializeComponent();
            TextBlockChangeEulaLanguage.DataContext = this;

            // The load is posted back to the dispatcher, so it runs on the UI thread after the
            // constructor returns.
            Task.Factory.StartNew(() => Application.Current.Dispatcher.Invoke(new Action(LoadEula)));
        }

        private void LoadEula()
        {
            LogHelper.log("EulaDisplayPage", $" CouchDB needs to be uninstall {DashboardComponents.PrereqUninstCouchDB.NeedsInstall} ");
            if (DashboardComponents.PrereqUninstCouchDB.NeedsInstall)
            {
                txtBackUpCouchDBMessage.Text = Properties.Resources.BackUpCouchDB;
                panelShadow.Visibility = Visibility.Visible;
                panelUninstallCouchDB.Visibility = Visibility.Visible;
            }
            // A null _eulaCulture falls back to the resource culture's names.
            var fileName = Path.Combine(Global.RootFolder, string.Format(EULA_RELATIVE_PATH_CULTURE, _eulaCulture?.Name ?? Properties.Resources.Culture.Name));

            if (!File.Exists(fileName))
            {
                fileName = Path.Combine(Global.RootFolder, string.Format(EULA_RELATIVE_PATH_CULTURE, _eulaCulture?.TwoLetterISOLanguageName ?? Properties.Resources.Culture.TwoLetterISOLanguageName));
            }

            // The language toggle is shown only when a culture-specific file was found.
            if (File.Exists(fileName))
            {
                TextBlockChangeEulaLanguage.Visibility = Visibility.Visible;
            }
            else
            {
                fileName = Path.Combine(Global.RootFolder, EULA_RELATIVE_PATH);
            }

            if (File.Exists(fileName))
            {
                // Loading into the full document range replaces any earlier content, so calling
                // this again on a language switch shows just the new file.
                TextRange textRange = new TextRange(rtfEula.Document.ContentStart, rtfEula.Document.ContentEnd);

                FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);

                // The file stays open with read sharing only until the load finishes.
                textRange.Load(fileStream, DataFormats.Rtf);
                fileStream.Close();
            }
            else
            {
                // Writes the message into the current selection when no file exists on any
                // fallback path.
                rtfEula.Selection.Text = "EULA.rtf file not found";
            }
        }

        #region event handler
        private void btnPrint_OnClick(object sender, RoutedEventArgs e)
        {
            var printDialog = new PrintDialog();

            if (printDialog.ShowDialog() == true)
            {
                try
                {
                    // The content is copied through XAML into a separate FlowDocument, so the
                    // document that gets paginated for printing is not the one on screen.
                    var memoryStream = new MemoryStream();
                    var contentRange = new TextRange(rtfEula.Document.ContentStart, rtfEula.Document.ContentEnd);
                    contentRange.Save(memoryStream, DataFormats.Xaml);
                    memoryStream.Seek(0, SeekOrigin.Begin);

                    var document = new FlowDocument();
                    var documentRange = new TextRange(document.ContentStart, document.ContentEnd);
                    documentRange.Load(memoryStream, DataFormats.Xaml);
                    
                    printDialog.PrintDocument(((IDocumentPaginatorSource)document).DocumentPaginator, "Print EULA");
                }
                catch (Exception ex)
                {
                    // Print failures are logged and not rethrown.
                    LogHelper.log("Print error: ", ex.Message);
                }
            }
        }
        private void ChangeEulaLanguage_OnClick(object sender, RoutedEventArgs e)
        {
            // When the on-screen culture equals the resource culture, it switches to en-US and the
            // label then offers the resource culture's parent language. Otherwise it switches
            // back.
            if (Equals(_eulaCulture, Properties.Resources.Culture))
            {
                _eulaCulture = new CultureInfo(ENGLISH_US_CULTURE);
                ChangeEulaLanguageText = Properties.Resources.Culture.Parent.NativeName;
            }
            else
            {
                _eulaCulture = Properties.Resources.Culture;
                ChangeEulaLanguageText = new CultureInfo(ENGLISH_US_CULTURE).Parent.NativeName;
            }
            LoadEula();
        }
        private void BtnAgree_OnClick(object sender, RoutedEventArgs e)
        {
            Global.HasAgreedToEula = true;

            if (Global.IsCommandLineConfigurationMode)
            {
                // Needs a subscriber to NextScreen, or the Invoke throws. Command-line mode goes
                // to the help page with "Generate", and a normal run goes on to installation.
                NextScreen.Invoke(new NavigationArgs
                { SourcePage = NavigationPages.Review, DestinationPage = NavigationPages.CommandLineHelp, PageArgs = "Generate" });
                return;
            }

            NextScreen.Invoke(new NavigationArgs
            { SourcePage = NavigationPages.Configuration, DestinationPage = NavigationPages.Installation, PageArgs = null });
        }
        private void BtnDecline_OnClick(object sender, RoutedEventArgs e)
        {
            BackScreen.Invoke(NavigationPages.Eula);
        }
        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {

        }

        /// <summary>
        /// Every key except Tab is marked handled, so only Tab, which moves focus, gets past the
        /// viewer.
        /// </summary>
        private void eulaScrollViewer_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var isTabKeyDown = Key.Tab == e.Key;
            
            if (isTabKeyDown)
            {
                return;
            }
            e.Handled = true;
        }
        #endregion
        #region Getters and Setters
        public string ChangeEulaLanguageText
        {
            get => _changeEulaLanguageText;
            set
            {
                _changeEulaLanguageText = value;
                // The backing field has no change notification, so the Run's binding is refreshed
                // by hand.
                RunChangeEulaLanguage.GetBindingExpression(Run.TextProperty)?.UpdateTarget();
            }
        }
        #endregion

        /// <summary>
        /// Closes the CouchDB backup overlay that LoadEula opened.
        /// </summary>
        private void btnCouchDBExit_Click(object sender, RoutedEventArgs e)
        {
            panelUninstallCouchDB.Visibility = Visibility.Hidden;
            panelShadow.Visibility = Visibility.Hidden;
        }
    }
}
