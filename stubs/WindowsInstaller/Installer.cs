// Stand-in for the COM interop library "WindowsInstaller" (the Windows Installer automation
// object), which no package registry serves. Only the members the dashboard calls, done through
// DTF (Microsoft.Deployment.WindowsInstaller), which calls msi.dll.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Deployment.WindowsInstaller;

namespace WindowsInstaller
{
    public enum MsiOpenDatabaseMode
    {
        msiOpenDatabaseModeReadOnly = 0
    }

    /// <summary>
    /// INSTALLSTATE values under the automation names.
    /// </summary>
    public enum MsiInstallState
    {
        msiInstallStateNotUsed = -7,
        msiInstallStateBadConfig = -6,
        msiInstallStateIncomplete = -5,
        msiInstallStateSourceAbsent = -4,
        msiInstallStateInvalidArg = -2,
        msiInstallStateUnknown = -1,
        msiInstallStateBroken = 0,
        msiInstallStateAdvertised = 1,
        msiInstallStateAbsent = 2,
        msiInstallStateLocal = 3,
        msiInstallStateSource = 4,
        msiInstallStateDefault = 5
    }

    public class Installer
    {
        /// <summary>
        /// Product codes of every installed or advertised product, read as they are enumerated.
        /// </summary>
        public IEnumerable<string> Products => ProductInstallation.GetProducts(null, null, UserContexts.All).Select(p => p.ProductCode);

        /// <summary>
        /// FeatureState[productCode, featureName].
        /// </summary>
        public FeatureStates FeatureState { get; } = new FeatureStates();

        public Database OpenDatabase(string databasePath, MsiOpenDatabaseMode openMode)
        {
            return new Database(new Microsoft.Deployment.WindowsInstaller.Database(databasePath, (DatabaseOpenMode)(int)openMode));
        }
    }

    public class FeatureStates
    {
        /// <summary>
        /// A product code that is no GUID gives InvalidArg, as MsiQueryFeatureState does.
        /// </summary>
        public MsiInstallState this[string product, string feature]
        {
            get
            {
                Guid code;
                if (!Guid.TryParse(product, out code))
                    return MsiInstallState.msiInstallStateInvalidArg;
                return (MsiInstallState)(int)new FeatureInstallation(feature, product).State;
            }
        }
    }

    public class Database
    {
        private readonly Microsoft.Deployment.WindowsInstaller.Database _database;

        internal Database(Microsoft.Deployment.WindowsInstaller.Database database)
        {
            _database = database;
        }

        public View OpenView(string sql)
        {
            return new View(_database.OpenView(sql));
        }
    }

    public class View
    {
        private readonly Microsoft.Deployment.WindowsInstaller.View _view;

        internal View(Microsoft.Deployment.WindowsInstaller.View view)
        {
            _view = view;
        }

        public void Execute(Record parameters)
        {
            _view.Execute();
        }

        /// <summary>
        /// The next row, or null after the last.
        /// </summary>
        public Record Fetch()
        {
            var record = _view.Fetch();
            return record == null ? null : new Record(record);
        }
    }

    public class Record
    {
        private readonly Microsoft.Deployment.WindowsInstaller.Record _record;

        internal Record(Microsoft.Deployment.WindowsInstaller.Record record)
        {
            _record = record;
        }

        /// <summary>
        /// StringData[field], the record's default member.
        /// </summary>
        public string this[int field] => _record.GetString(field);
    }
}
