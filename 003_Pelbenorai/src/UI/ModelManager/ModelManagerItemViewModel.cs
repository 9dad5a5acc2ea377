/*
 * Holds the display state for one model row in the model manager list. The constructor sets the
 * name, role and size text once from catalog info, and UpdateStatus pushes each new phase and
 * percent into observable properties. The visibility and button-text properties are computed from
 * IsDownloadActive and Phase. The NotifyPropertyChangedFor attributes re-raise them whenever
 * either of those changes. The three commands do no work themselves and pass this item to the
 * parent page view model.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Dormetro.LocalModels;

namespace Pelbenor.ai.UI.ModelManager
{
    /// <summary>One row's worth of mutable state in the model manager.</summary>
    public sealed partial class ModelManagerItemViewModel : ObservableObject
    {
        private readonly ModelManagerPageViewModel mParent;

        public ModelManagerItemViewModel(
            ModelManagerPageViewModel parent,
            Guid guid,
            ModelInfo? info)
        {
            mParent = parent;
            Guid = guid;
            if (info is not null)
            {
                DisplayName = info.DisplayName;
                RoleText = info.Role;
                // Prefers the archive size; when that is zero or negative the per-file sizes are
                // summed, so files of 300 and 200 bytes give 500.
                var bytes = info.Zip.SizeBytes > 0
                    ? info.Zip.SizeBytes
                    : info.Files.Sum(f => f.SizeBytes);
                SizeText = FormatSize(bytes);
            }
            else
            {
                // Without catalog info only the first eight characters of the GUID string are
                // shown, and SizeText stays empty.
                DisplayName = $"Unknown model ({guid.ToString()[..8]}…)";
                RoleText = "— sync catalog to resolve —";
                SizeText = "";
            }
        }

        public Guid Guid { get; }
        public string DisplayName { get; }
        public string RoleText { get; }
        public string SizeText { get; }

        public bool IsDownloadVisible => !IsDownloadActive && Phase != ModelPhase.Available;
        public bool IsCancelVisible => IsDownloadActive;
        public bool IsDeleteVisible => !IsDownloadActive && Phase == ModelPhase.Available;
        public bool IsProgressVisible => Phase is ModelPhase.Downloading or ModelPhase.Downloaded or ModelPhase.Extracting;

        /// <summary>
        /// "Resume" appears only when the phase is Downloading but no transfer is active, which is
        /// a paused download.
        /// </summary>
        public string DownloadButtonText =>
            Phase == ModelPhase.Downloading && !IsDownloadActive ? "Resume" : "Download";

        public void UpdateStatus(LocalModelStatus status)
        {
            // StatusText uses the current IsDownloadActive, so changing that flag later does not
            // refresh the text until the next call.
            Phase = status.Phase;
            ProgressPercent = status.Percent;
            StatusText = status.Phase switch
            {
                ModelPhase.Available   => "Installed",
                ModelPhase.Downloading => IsDownloadActive
                    ? $"Downloading… {status.Percent:F0}%"
                    : $"Paused at {status.Percent:F0}%",
                ModelPhase.Downloaded => "Installing…",
                ModelPhase.Extracting    => "Installing…",
                _                        => "Not downloaded",
            };
        }

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsDownloadVisible))]
        [NotifyPropertyChangedFor(nameof(IsCancelVisible))]
        [NotifyPropertyChangedFor(nameof(DownloadButtonText))]
        private bool _isDownloadActive;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsDownloadVisible))]
        [NotifyPropertyChangedFor(nameof(IsDeleteVisible))]
        [NotifyPropertyChangedFor(nameof(IsProgressVisible))]
        [NotifyPropertyChangedFor(nameof(DownloadButtonText))]
        private ModelPhase _phase;

        [ObservableProperty]
        private string _statusText = "";

        [ObservableProperty]
        private double _progressPercent;

        [RelayCommand]
        private Task DownloadAsync() => mParent.DownloadAsync(this);

        [RelayCommand]
        private void Cancel() => mParent.CancelDownload(this);

        [RelayCommand]
        private void Delete() => mParent.DeleteModel(this);

        /// <summary>
        /// Uses binary units. Below 1073741824 bytes it prints MB with one decimal, so 524288000
        /// gives "500.0 MB"; at or above that it prints GB with two decimals, so 1610612736 gives
        /// "1.50 GB". Zero or negative sizes give an empty string.
        /// </summary>
        private static string FormatSize(long bytes)
        {
            if (bytes <= 0) return "";
            return bytes < 1_073_741_824L
                ? $"{bytes / 1_048_576.0:F1} MB"
                : $"{bytes / 1_073_741_824.0:F2} GB";
        }
    }
}
