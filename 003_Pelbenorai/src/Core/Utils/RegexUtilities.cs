using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Pelbenor.ai.Core.Utils
{
    public static class RegexUtilities
    {
        public static bool IsValidEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
                return false;

            // Normalize the domain
            try
            {
                // Group 2 is everything after the first '@'; IdnMapping.GetAscii turns "bücher.de"
                // into "xn--bcher-kva.de" and throws ArgumentException for names it rejects, which
                // the catch below turns into false.
                email = Regex.Replace(email, @"(@)(.+)$", delegate (Match match)
                {
                    var idn = new IdnMapping();
                    string? domainName = idn.GetAscii(match.Groups[2].Value);

                    return match.Groups[1].Value + domainName;
                }, RegexOptions.None, TimeSpan.FromMilliseconds(200));
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }

            // Checks the overall address format.
            try
            {
                return Regex.IsMatch(email,
                    @"^[^@\s]+@[^@\s]+\.[^@\s]+$",
                    RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
        }
    }
}
