namespace Bentley.OidcAuthentication.Api
{
    /// <summary>
    /// Api that provides the capability to authenticate usages.
    /// Once you have one, it's ready to start the Auth Code with Browser flow.
    /// </summary>
    public interface IAuthenticator
    {
        /// <summary>
        /// Simple login to get a valid token to access
        /// the protected resources in your BIS context.
        /// Given you have two levels of authorization (which is a set of
        /// actions targeting a Model or an Itinerary), this particular
        /// request yields all the protected resources in your current rbac context.
        /// </summary>
        /// <returns>
        /// The token for storage or current usage. We rely on the library to save your current token.
        /// </returns>
        string Login();

        /// <summary>
        /// Clears all the cache for the given authority.
        /// This will also end your session in the given tenant.
        /// </summary>
        void Logout();

    }
}
