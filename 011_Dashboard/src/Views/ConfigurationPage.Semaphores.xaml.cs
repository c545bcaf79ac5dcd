using Dashboard.Views.Spinner;
using Dashboard.Views.UserControls;
using Microsoft.Win32;
using System.Data.SqlClient;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Controls.Primitives;
using System.ServiceProcess;

namespace Dashboard.Views;

/// <summary>
/// A control used to allow the user to provide information about the installation path, configuration,
/// </summary>
public partial class ConfigurationPage : CommonUserControl, ICommonEvents
{
    /// <summary>
    /// These start at zero, so a wait blocks until Release is called. With a cap of one, a second
    /// Release before that wait throws SemaphoreFullException. They are static, so every page
    /// instance shares them.
    /// </summary>
    private static SemaphoreSlim _noDriveSpaceSemaphore = new SemaphoreSlim(0, 1);
    private static SemaphoreSlim _masUnreachableSemaphore = new SemaphoreSlim(0, 1);
    private static SemaphoreSlim _IISConfigErrorSemaphore = new SemaphoreSlim(0, 1);
}
