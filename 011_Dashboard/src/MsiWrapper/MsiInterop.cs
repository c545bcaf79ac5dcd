namespace Dashboard.MsiWrapper
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text.RegularExpressions;

    /// <summary>
    /// The external UI callback of MsiSetExternalUI. messageType holds an MsiInstallMessage in its
    /// top byte and option flags below; the return value is the button pressed, 0 when the
    /// message is left to Windows Installer.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Unicode)]
    public delegate int MsiInstallUIHandler(IntPtr context, uint messageType, [MarshalAs(UnmanagedType.LPWStr)] string message);

    /// <summary>
    /// The msi.dll calls that LaunchManager makes to run a package with its own progress display.
    /// </summary>
    public static class MsiInterop
    {
        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        public static extern MsiInstallUILevel MsiSetInternalUI(MsiInstallUILevel dwUILevel, ref IntPtr phWnd);

        [DllImport("msi.dll", CharSet = CharSet.Unicode, EntryPoint = "MsiSetExternalUIW")]
        public static extern MsiInstallUIHandler MsiSetExternalUI(MsiInstallUIHandler puiHandler, MsiInstallLogMode dwMessageFilter, IntPtr pvContext);

        [DllImport("msi.dll", CharSet = CharSet.Unicode, EntryPoint = "MsiEnableLogW")]
        public static extern MsiError MsiEnableLog(MsiInstallLogMode dwLogMode, string szLogFile, MsiLogAttribute dwLogAttributes);

        [DllImport("msi.dll", CharSet = CharSet.Unicode, EntryPoint = "MsiInstallProductW")]
        public static extern MsiError MsiInstallProduct(string szPackagePath, string szCommandLine);

        [DllImport("msi.dll", CharSet = CharSet.Unicode, EntryPoint = "MsiReinstallProductW")]
        public static extern MsiError MsiReinstallProduct(string szProduct, MsiReinstallMode dwReinstallMode);
    }

    /// <summary>
    /// INSTALLUILEVEL.
    /// </summary>
    [Flags]
    public enum MsiInstallUILevel : uint
    {
        None = 2,
        ShowProgress = 0x40
    }

    /// <summary>
    /// INSTALLLOGMODE: one bit per INSTALLMESSAGE type (1 shifted by the type's top byte).
    /// </summary>
    [Flags]
    public enum MsiInstallLogMode : uint
    {
        None = 0,
        FatalExit = 1 << 0,
        Error = 1 << 1,
        Warning = 1 << 2,
        User = 1 << 3,
        Info = 1 << 4,
        FilesInUse = 1 << 5,
        ResolveSource = 1 << 6,
        OutOfDiskSpace = 1 << 7,
        ActionStart = 1 << 8,
        ActionData = 1 << 9,
        Progress = 1 << 10,
        CommonData = 1 << 11,
        Initialize = 1 << 12,
        Terminate = 1 << 13,
        ShowDialog = 1 << 14,
        Verbose = Initialize,
        /// <summary>
        /// Every message that an external UI shows.
        /// </summary>
        ExternalUI = FatalExit | Error | Warning | User | Info | FilesInUse | ResolveSource | OutOfDiskSpace |
                     ActionStart | ActionData | Progress | CommonData | Initialize | Terminate | ShowDialog
    }

    /// <summary>
    /// INSTALLLOGATTRIBUTES.
    /// </summary>
    [Flags]
    public enum MsiLogAttribute : uint
    {
        Append = 1
    }

    /// <summary>
    /// REINSTALLMODE. Repair is "omus", the mode msiexec /f uses when none is given.
    /// </summary>
    [Flags]
    public enum MsiReinstallMode : uint
    {
        FileOlderVersion = 0x4,
        MachineData = 0x80,
        UserData = 0x100,
        Shortcut = 0x200,
        Repair = FileOlderVersion | MachineData | UserData | Shortcut
    }

    /// <summary>
    /// INSTALLMESSAGE: the message type in the top byte of the external UI's messageType.
    /// </summary>
    public enum MsiInstallMessage : uint
    {
        Error = 0x01000000,
        ActionStart = 0x08000000,
        Progress = 0x0A000000,
        CommonData = 0x0B000000,
        /// <summary>
        /// INSTALLMESSAGE_SHOWDIALOG, sent before the first dialog of the package is shown.
        /// </summary>
        FirstVisible = 0x0E000000
    }

    /// <summary>
    /// Windows Installer return codes.
    /// </summary>
    public enum MsiError : uint
    {
        InstallFailure = 1603
    }

    /// <summary>
    /// Field 1 of a progress message.
    /// </summary>
    public enum MsiProgressMessageType
    {
        Reset = 0,
        ActionInfo = 1,
        ProgressReport = 2,
        TotalTickCountAdjustment = 3
    }

    /// <summary>
    /// Field 3 of a reset progress message.
    /// </summary>
    public enum MsiProgressDirection
    {
        Forward = 0,
        Backward = 1
    }

    /// <summary>
    /// A common-data message, e.g. "1: 0 2: 1033 3: 1252 " (language, caption or cancel button).
    /// </summary>
    public class MsiCommonDataMessage
    {
        public static MsiCommonDataMessage Parse(string message)
        {
            return new MsiCommonDataMessage();
        }
    }

    /// <summary>
    /// An action-start message, e.g. "Action 12:01:02: InstallFiles. Copying new files": Action is
    /// "InstallFiles", Description "Copying new files". Text without that form is kept whole as
    /// the description.
    /// </summary>
    public class MsiActionMessage
    {
        public MsiActionMessage(string message)
        {
            var match = Regex.Match(message ?? string.Empty, "^Action [\\d:]+: (?<action>[^.]*)\\.\\s*(?<description>.*)$", RegexOptions.Singleline);
            if (match.Success)
            {
                this.Action = match.Groups["action"].Value;
                this.Description = match.Groups["description"].Value;
            }
            else
            {
                this.Action = string.Empty;
                this.Description = message;
            }
        }

        public string Action { get; private set; }
        public string Description { get; private set; }
    }
}
