namespace Dashboard.Helpers
{
    public enum Build_Platform
    {
        x86,
        x64
    }

    /// <summary>
    /// Short codes of the products whose install state ProductInstallState describes.
    /// </summary>
    public enum ProductType
    {
        UNDEFINED,
        VAS,
        CCC,
        VPC,
        CGO,
        ADK,
        ULP,
        VWB,
        VWS,
        CAU,
        CCU,
        VAU,
        VCAUP,
        CWB,
        FS,
        CCP,
    }

    /// <summary>
    /// Passphrase strength, from the score PassphraseStrengthCalc gives.
    /// </summary>
    public enum eStrengthCategory
    {
        Weak,
        Acceptable,
        Strong
    }
}
