namespace QUADATO.Harness.Core.Library
{
    /// <summary>
    /// How a parts library database is logged into (the platform bridge's "SqlAuthType": "0" and "1").
    /// </summary>
    public enum SqlAuthenticationType
    {
        SqlWindowsAuthentication = 0,
        SqlAuthentication = 1
    }
}
