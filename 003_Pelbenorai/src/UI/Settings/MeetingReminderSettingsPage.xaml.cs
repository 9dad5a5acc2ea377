/*
 * Settings page for meeting reminders that builds its own view model and exposes it as a read-only
 * property.
 */
namespace Pelbenor.ai.UI.Settings
{
    public sealed partial class MeetingReminderSettingsPage : global::Microsoft.UI.Xaml.Controls.Page
    {
        public MeetingReminderSettingsPageViewModel ViewModel { get; }

        public MeetingReminderSettingsPage()
        {
            // Set before InitializeComponent, so the view model already exists when the page's
            // markup loads.
            ViewModel = new MeetingReminderSettingsPageViewModel();
            InitializeComponent();
        }
    }
}
