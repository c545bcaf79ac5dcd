/*
 * Reports no installed version: it always returns 0.0.0.0.
 */
using System;

namespace Dashboard.Models
{
    public class DBManagerVersionFinder
    {
        public Version GetDBManagerInstalledVersion()
        {
            return new Version(0, 0, 0, 0);
        }
    }
}
