/*
 * Holds the alert's activation flag, title and description. The constructor fills in the generic
 * failure texts, and SetResult replaces them based on an error code. Codes 82, 86, 87, 88 and 91
 * get the different-length-code description, and only 82 also gets its own title.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Pelbenor.ai.UI.License
{
    public partial class LicenseExtendResultAlertViewModel : ObservableRecipient
    {
        [ObservableProperty]
        private bool _isLicenseActivated;

        [ObservableProperty]
        private string _licenseAddFailedTitle = "";

        [ObservableProperty]
        private string _licenseAddFailedDescription = "";

        public LicenseExtendResultAlertViewModel()
        {
            var language = App.GetService<Pelbenor.ai.Languages.LanguageHelper>();
            LicenseAddFailedTitle = language.License_extension_failed_;
            LicenseAddFailedDescription = language.Your_license_has_been_used_or_is_invalid__and_the_information_ca_;
        }

        public void SetResult(bool isActivated, int errorCode)
        {
            IsLicenseActivated = isActivated;
            var language = App.GetService<Pelbenor.ai.Languages.LanguageHelper>();
            // Only 82 gets the "unable to extend" title. The other four codes in the switch below
            // keep the generic failed title.
            if (errorCode == 82)
            {
                LicenseAddFailedTitle = language.Unable_to_extend_;
            }
            else
            {
                // The title is set again on every call, so the code appended below never piles up
                // across repeated calls.
                LicenseAddFailedTitle = language.License_extension_failed_;
            }

            switch (errorCode)
            {
                case 82:
                case 86:
                case 87:
                case 88:
                case 91:
                    LicenseAddFailedDescription = language.Sorry__it_s_not_possible_to_extend_with_a_code_of_a_different_le_;
                    break;
                default:
                    // Zero shows the bare generic title. Any other unlisted code is appended, for
                    // example 5 gives the failed title followed by " (5)".
                    if (errorCode != 0)
                    {
                        LicenseAddFailedTitle += $" ({errorCode})";
                    }
                    LicenseAddFailedDescription = language.Your_license_has_been_used_or_is_invalid__and_the_information_ca_;
                    break;
            }

        }
    }
}
