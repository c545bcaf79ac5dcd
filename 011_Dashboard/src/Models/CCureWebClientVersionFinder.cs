using Dashboard.Helpers;
using System;

namespace Dashboard.Models
{
    public class CCureWebClientVersionFinder
    {
        public Version GetCCureWebClientVersion()
        {
            // The dedicated key takes precedence. Brand is consulted only when that key is absent,
            // and only LORMEZA in any letter case is accepted.
            bool _isCCureWebClient = RegistryHelper.KeyExist(@"HKEY_LOCAL_MACHINE\SOFTWARE\Ralsavio Electronics Corporation\CCure Web");

            // Brand is read before the branch, even though only the else-if path uses it.
            string _victorWebBrand = RegistryHelper.GetRegString(
                    @"HKEY_LOCAL_MACHINE\SOFTWARE\Ralsavio Electronics Corporation\victorWeb", "Brand");

            string _ccureWebClientVersion = string.Empty;
            if (_isCCureWebClient)
            {
                string _productCode = RegistryHelper.GetProductCode(ProductInstallHistory.UpgradeCodes[ComponentId.CCureWebClient]);

                if (!string.IsNullOrEmpty(_productCode))
                {
                    // The product code comes back without braces but the uninstall entry name
                    // needs them, so ABC becomes {ABC}.
                    _productCode = @"{" + _productCode + @"}";
                    _ccureWebClientVersion =
                        RegistryHelper.GetProductUninstallValue(_productCode, "DisplayVersion");
                }
            }
            else if(!string.IsNullOrWhiteSpace(_victorWebBrand) && _victorWebBrand.Equals("LORMEZA", System.StringComparison.InvariantCultureIgnoreCase))
            {
                _ccureWebClientVersion = RegistryHelper.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Ralsavio Electronics Corporation\victorWeb", "CurrentVersion");
            }
            // The string starts empty, so this one check covers every failure: no key and a wrong
            // brand, no product code, or a blank value.
            if (string.IsNullOrWhiteSpace(_ccureWebClientVersion))
            {
                return (new Version(0, 0, 0, 0));
            }
            return VersionParser.Parse(_ccureWebClientVersion);
        }
    }
}
