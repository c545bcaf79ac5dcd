using System;

namespace WebService.Contracts.Enums
{
    /// <summary>
    /// Whether a self-signed certificate is generated when an HTTPS endpoint has none, and the
    /// stores it is saved to.
    /// </summary>
    [Flags]
    public enum CertificateGenerationMode
    {
        None = 0,
        Automatic = 1,
        SaveMy = 2,
        SaveRoot = 4,
        AddToStore = Automatic | SaveMy | SaveRoot
    }
}
