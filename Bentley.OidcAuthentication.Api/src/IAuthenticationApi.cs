namespace Bentley.OidcAuthentication.Api
{
    /// <summary>
    /// Simple api for the authentication implementation.
    /// </summary>
    public interface IAuthenticationApi
    {
        /// <summary>
        /// Once you have the <see cref="IAuthenticationApi"/> you can request an <see cref="IAuthenticator"/> for a given authority.
        /// </summary>
        /// <param name="authority"> the tenant where you want to login, this is provided by your contract agreement</param>
        /// <returns>A valid <see cref="IAuthenticator"/> object</returns>
        IAuthenticator GetAuthenticator(string authority, string clientId, string scopes, string redirectUrl);
    }
}
