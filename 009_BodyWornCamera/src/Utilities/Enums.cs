namespace Utilities
{
    /// <summary>
    /// Win32 CRED_TYPE_* values
    /// </summary>
    public enum CredentialType
    {
        None = 0,
        Generic = 1,
        DomainPassword = 2
    }

    /// <summary>
    /// Win32 CRED_PERSIST_* values
    /// </summary>
    public enum PersistanceType
    {
        LocalComputer = 2
    }

    public enum AuthenticationType
    {
        Windows,
        Basic
    }
}
