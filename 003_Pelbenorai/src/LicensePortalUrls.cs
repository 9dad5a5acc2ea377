/*
 * Builds license portal links by joining the domain from LicenseManager with a fixed path segment,
 * and each property asks for the domain again on every read.
 */
using com.dormetro.windows.license.utils;

namespace Pelbenor.ai
{
    internal static class LicensePortalUrls
    {
        private const string MyProductsPath = "productsRedirect";
        private const string UserProfilePath = "userProfileRedirector";
        private const string ResetPasswordPath = "resetPassword";
        private const string CreateAccountPath = "createAccount";

        public static string MyProducts => BuildUrl(MyProductsPath);
        public static string UserProfile => BuildUrl(UserProfilePath);
        public static string ResetPassword => BuildUrl(ResetPasswordPath);
        public static string CreateAccount => BuildUrl(CreateAccountPath);

        /// <summary>
        /// Puts exactly one slash between domain and path, so ResetPassword reads as the domain
        /// followed by "/resetPassword".
        /// </summary>
        private static string BuildUrl(string path)
            => LicenseManager.GetLicensePortalDomain() + "/" + path;
    }
}
