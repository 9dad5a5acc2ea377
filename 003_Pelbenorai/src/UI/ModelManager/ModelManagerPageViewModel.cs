/*
 * Backs the model manager page: it turns the models the service knows about into row view models,
 * groups them by category for display, and runs catalog sync, per-model download and delete, and a
 * bundled speech-recognition download through one shared LocalAiModelService. The constructor
 * subscribes to the service's status event, so Cleanup must be called to unsubscribe. Status
 * events are marshalled through the dispatcher queue before they touch the rows. InitializeAsync
 * shows local rows first and then syncs, and every rebuild ends by refreshing the bundle status.
 */
using Dormetro.LocalASR.Core;
using Dormetro.LocalModels;
using Microsoft.UI.Dispatching;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Services.LocalAi;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Pelbenor.ai.UI.ModelManager
{
    public sealed partial class ModelManagerPageViewModel : ObservableObject
    {
        private readonly LocalAiModelService mService;
        /// <summary>
        /// Used to move service status callbacks onto the thread that owns Items and ModelGroups.
        /// </summary>
        private readonly DispatcherQueue mDispatcherQueue;

        public ObservableCollection<ModelManagerItemViewModel> Items { get; } = new();

        /// <summary>
        /// Holds the same row objects as Items, regrouped by category, and is rebuilt from Items on
        /// every RebuildItems.
        /// </summary>
        public ObservableCollection<ModelGroup> ModelGroups { get; } = new();

        [ObservableProperty] private string _statusText = "";
        [ObservableProperty] private bool _isSyncing;
        [ObservableProperty] private string _featureStatusText = "";
        [ObservableProperty][NotifyPropertyChangedFor(nameof(IsFeatureNotReady))] private bool _isFeatureReady = false;
        [ObservableProperty] private bool _isFeatureDownloading = false;
        [ObservableProperty] private double _featureProgressPercent = 0;

        public string ModelsRootPath { get; }

        public bool IsFeatureNotReady => !IsFeatureReady;



        public ModelManagerPageViewModel(DispatcherQueue dispatcherQueue)
        {
            mDispatcherQueue = dispatcherQueue;
            mService = App.GetService<LocalAiModelService>();
            mService.ModelStatusChanged += OnModelStatusChanged;
            ModelsRootPath = mService.Store.ModelsRoot;
        }

        /// <summary>
        /// The generated cancel command signals ct, and the cancellation is reported as a pause
        /// rather than a failure.
        /// </summary>
        [RelayCommand(IncludeCancelCommand = true)]
        private async Task DownloadFeatureAsync(CancellationToken ct)
        {
            IsFeatureDownloading = true;
            try
            {
                // Progress<T> captures the synchronization context it is created on, so when this
                // runs on the UI thread the percent is set there.
                var progress = new Progress<DownloadProgress>(p => FeatureProgressPercent = p.Percent);
                bool ok = await mService.DownloadWhisperAsync(includePreview: true, progress, ct);
                StatusText = ok ? "Speech recognition models installed" :
                    mService.RequiresSignIn ? "Download failed: sign-in required" : "Download stopped (resume anytime)";
            }
            catch (OperationCanceledException)
            {
                StatusText = "Download paused (resume anytime)";
            }
            finally
            {
                IsFeatureDownloading = false;
                // Runs on success, failure and cancellation alike, so the bundle text always
                // matches what is on disk afterwards.
                RefreshFeatureStatus();
            }
        }

        private void RefreshFeatureStatus()
        {
            // Example: with ready 2, total 3 and bytesNeeded 157286400, the text is "2 of 3
            // installed · about 150 MB to download". A zero byte count with missing parts means
            // sizes are unknown until the catalog is synced.
            var (readyAll, ready, total, bytesNeeded) = mService.GetWhisperBundleStatus(includePreview: true);
            IsFeatureReady = readyAll;
            FeatureStatusText = readyAll
                ? "Ready"
                : bytesNeeded > 0
                    ? $"{ready} of {total} installed · about {(double)bytesNeeded / (1024 * 1024):F0} MB to download"
                    : $"{ready} of {total} installed · sync catalog to see size";
        }

        /// <summary>
        /// Without this, the service's event keeps a reference to this view model and keeps posting
        /// updates to it.
        /// </summary>
        public void Cleanup()
        {
            mService.ModelStatusChanged -= OnModelStatusChanged;
        }

        public async Task InitializeAsync()
        {
            // Show locally-downloaded entries right away, then sync the catalog.
            RebuildItems();
            await SyncAsync();
        }

        [RelayCommand]
        private async Task SyncAsync()
        {
            IsSyncing = true;
            StatusText = "Syncing model catalog…";
            try
            {
                bool ok = await mService.SyncInfosAsync();
                StatusText = ok ? $"Catalog synced at {DateTime.Now:HH:mm:ss}" :
                    mService.RequiresSignIn ? "Sync failed: sign-in required (token expired?)" : "Sync failed (see log)";
            }
            finally
            {
                IsSyncing = false;
                // Runs even if SyncInfosAsync throws, so the rows reflect whatever the service
                // knows. The exception still propagates.
                RebuildItems();
            }
        }

        [RelayCommand]
        private void OpenModelsFolder()
        {
            try
            {
                // CreateDirectory does nothing if the folder exists, so the launcher always has a
                // folder to open.
                System.IO.Directory.CreateDirectory(ModelsRootPath);
                Windows.System.Launcher.LaunchFolderPathAsync(ModelsRootPath);
            }
            catch (Exception ex) { App.LogException(ex, "OpenModelsFolder"); }
        }

        private void RebuildItems()
        {
            // ToDictionary throws if two infos share a Guid.
            var infosByGuid = mService.GetKnownInfos().ToDictionary(i => i.Guid);

            // Order: well-known first, then any others we know about.
            var guids = new List<Guid>(SupportedModels.All);
            // Supported models come first even when no info is known for them, followed by any
            // other known Guids.
            guids.AddRange(infosByGuid.Keys.Where(g => !SupportedModels.All.Contains(g)));

            // Rows with a download in progress are kept, so the running download keeps updating
            // the row that is shown.
            var activeRows = new Dictionary<Guid, ModelManagerItemViewModel>();
            foreach (var row in Items)
                if (row.IsDownloadActive) activeRows[row.Guid] = row;

            Items.Clear();
            foreach (var guid in guids)
            {
                // A reused active row keeps its identity. A new row may get a null info when a
                // supported model is not yet in the catalog.
                if (!activeRows.TryGetValue(guid, out var vm))
                {
                    infosByGuid.TryGetValue(guid, out var info);
                    vm = new ModelManagerItemViewModel(this, guid, info);
                }
                vm.UpdateStatus(mService.GetStatusSafe(guid));
                Items.Add(vm);
            }

            // Repopulate groups
            ModelGroups.Clear();
            // Groups are ordered by CategoryOrder, and rows inside each group by display name,
            // ignoring case. For example, a role of "WhisperSmall" lands in the ASR group, which
            // is ordered first.
            var grouped = Items
                .GroupBy(new System.Func<ModelManagerItemViewModel, string>(i => GetCategory(i.RoleText)))
                .OrderBy(g => CategoryOrder(g.Key));

            foreach (var g in grouped)
            {
                var group = new ModelGroup(g.Key);
                foreach (var item in g.OrderBy(i => i.DisplayName, StringComparer.OrdinalIgnoreCase))
                {
                    group.Add(item);
                }
                ModelGroups.Add(group);
            }

            RefreshFeatureStatus();
        }

        private static string GetCategory(string role)
        {
            if (role.StartsWith("Whisper", StringComparison.OrdinalIgnoreCase) ||
                role.StartsWith("NemotronAsr", StringComparison.OrdinalIgnoreCase))
                return "Speech Recognition (ASR)";
            if (role.StartsWith("Piper", StringComparison.OrdinalIgnoreCase))
                return "Text-to-Speech (TTS)";
            if (role.StartsWith("Gemma", StringComparison.OrdinalIgnoreCase))
                return "Translation";
            // "Vad" must match exactly, while the other roles match by prefix.
            if (role.Equals("Vad", StringComparison.OrdinalIgnoreCase) ||
                role.StartsWith("NGram", StringComparison.OrdinalIgnoreCase))
                return "Supporting Assets";

            return "Other";
        }

        private static int CategoryOrder(string category) => category switch
        {
            "Speech Recognition (ASR)" => 0,
            "Text-to-Speech (TTS)" => 1,
            "Translation" => 2,
            "Supporting Assets" => 3,
            _ => 4
        };

        private void OnModelStatusChanged(Guid guid, LocalModelStatus status)
        {
            // If TryEnqueue returns false, this update is dropped, and the rows stay as they are
            // until the next rebuild or status change.
            mDispatcherQueue.TryEnqueue(() =>
            {
                // Only an existing row is updated. A Guid with no row is ignored until the next
                // rebuild.
                Items.FirstOrDefault(i => i.Guid == guid)?.UpdateStatus(status);
                RefreshFeatureStatus();
            });
        }

        internal async Task DownloadAsync(ModelManagerItemViewModel item)
        {
            // Marks the row as active so that a rebuild during the download keeps this same row
            // object.
            item.IsDownloadActive = true;
            try
            {
                bool ok = await mService.DownloadAsync(item.Guid);
                StatusText = ok ? $"{item.DisplayName}: installed"
                                : $"{item.DisplayName}: download stopped (see log or resume later)";
            }
            finally
            {
                item.IsDownloadActive = false;
                item.UpdateStatus(mService.GetStatusSafe(item.Guid));
            }
        }

        internal void CancelDownload(ModelManagerItemViewModel item)
        {
            // Only asks the service to stop. The row's flag and status are reset in
            // DownloadAsync's finally block once that call returns.
            mService.CancelDownload(item.Guid);
        }

        internal void DeleteModel(ModelManagerItemViewModel item)
        {
            if (mService.DeleteModel(item.Guid))
                StatusText = $"{item.DisplayName}: deleted";
            // Refreshed even when the delete returns false, so the row shows the service's current
            // state.
            item.UpdateStatus(mService.GetStatusSafe(item.Guid));
        }
    }

    /// <summary>
    /// A list of rows with a category Key, for grouped list display.
    /// </summary>
    public sealed class ModelGroup : ObservableCollection<ModelManagerItemViewModel>
    {
        public string Key { get; }
        public ModelGroup(string key) { Key = key; }
    }
}
