/*
 * Presents transcriber scene configurations for a page and forwards edits to the shared
 * ScenesManager. The constructor sets the capability flags, fills the two observable lists and
 * then registers messenger handlers. Config-update and reset messages are queued onto
 * MyDispatcherQueue before they touch the lists, while plan messages only refresh the capability
 * flags. The custom list is ordered with the optional device scenes first, then the stored custom
 * scenes, then a synthetic "add" entry, which must stay last because insertion relies on it.
 * UpdateScene routes an incoming config by Id to the matching record, import, device or custom
 * handler.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Xaml;
using Pelbenor.ai.Core.Models;
using System.Collections.Generic;
using System.Linq;
using WinAppTools.Extensions;
using Pelbenor.ai.Core.Services;
using CommunityToolkit.Mvvm.Messaging;
using Pelbenor.ai.Core.Messages;
using Microsoft.UI.Xaml.Media.Imaging;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.Languages;
using Microsoft.UI.Dispatching;

namespace Pelbenor.ai.UI {
    internal partial class ScenesPageViewModel : BasePageViewModel {
        /// <summary>
        /// Points at ScenesManager.shared, so every edit made here changes that single shared
        /// instance.
        /// </summary>
        public ScenesManager MyScenesManager { get; }

        [ObservableProperty]
        private bool _hasPelbenorCam;

        [ObservableProperty]
        private bool _hasVocalTranscriber;

        [ObservableProperty]
        private bool _isIxdeniaPlan;

        [ObservableProperty]
        private bool _canUseAbstractTemplate;

        [ObservableProperty]
        private bool _canUseCloudTranslation;
            
        /// <summary>
        /// Filled once in the constructor from ScenesForTallevik.Config.
        /// </summary>
        public ObservableCollection<TranscriberConfig> MyTallevikScenesConfig { get; private set; } = new();
        /// <summary>
        /// Rebuilt by UpdateCustomScenesConfig, and its last element is the synthetic add entry.
        /// </summary>
        public ObservableCollection<TranscriberConfig> MyCustomScenesConfig { get; private set; } = new();

        public ScenesPageViewModel()
        {
            MyScenesManager = ScenesManager.shared;
            InitializeAbstractTemplateCapability();
            InitializeCloudTranslationCapability();
            UpdateCustomScenesConfig();
            UpdateTallevikScenesConfig();

            // Each handler uses the recipient r rather than capturing this, so the weak
            // registration can still let the view model be collected. TryEnqueue makes the list
            // changes run on the queue held by the base class.
            WeakReferenceMessenger.Default.Register<ScenesPageViewModel, UpdateTranscriberConfigMessage>(this, (r, m) =>
            {
                MyDispatcherQueue.TryEnqueue(() =>
                {
                    r.UpdateScene(m.Value);
                });
            });
            // The manager resets its presets first, and then the list is rebuilt so the device
            // scenes and the add entry come back in order.
            WeakReferenceMessenger.Default.Register<ScenesPageViewModel, ResetAllPresetsMessage>(this, (r, m) =>
            {
                MyDispatcherQueue.TryEnqueue(() =>
                {
                    r.MyScenesManager.ScenesForCustom.ResetAllConfig();
                    r.UpdateCustomScenesConfig();
                });
            });
            
            // Listen for plan change messages to update capability UI
            WeakReferenceMessenger.Default.Register<ScenesPageViewModel, PlanChangedMessage>(this, (r, m) =>
            {
                // Runs on the sending thread without the dispatcher and reads the current plan at
                // the moment the message arrives.
                var planEngine = App.GetService<PelbenorPlanEngine>();
                r.IsIxdeniaPlan = planEngine.IsIxdeniaPlan();
            });
            
            // Listen for plan capability check messages to update cloud translation capability
            WeakReferenceMessenger.Default.Register<ScenesPageViewModel, CheckPlanCapabilityMessage>(this, (r, m) =>
            {
                r.CanUseCloudTranslation = r.CheckCloudTranslationCapability();
            });
            
            // Listen for developer cloud translation changes
            WeakReferenceMessenger.Default.Register<ScenesPageViewModel, DeveloperCloudTranslationChangedMessage>(this, (r, m) =>
            {
                r.CanUseCloudTranslation = r.CheckCloudTranslationCapability();
            });
        }
        
        
        /// <summary>
        /// Initialize abstract template capability based on current plan
        /// </summary>
        private void InitializeAbstractTemplateCapability()
        {
            CanUseAbstractTemplate = CheckAbstractTemplateCapability();
        }

        /// <summary>
        /// Check if current plan has abstract template capability
        /// </summary>
        private bool CheckAbstractTemplateCapability()
        {
            // Returns true unconditionally, so CanUseAbstractTemplate is true after construction.
            return true; // disable abstract template capability check
        }
        
        /// <summary>
        /// Initialize cloud translation capability based on current plan
        /// </summary>
        private void InitializeCloudTranslationCapability()
        {
            CanUseCloudTranslation = CheckCloudTranslationCapability();
        }
        
        /// <summary>
        /// Check if current plan has cloud translation capability
        /// </summary>
        private bool CheckCloudTranslationCapability()
        {
            // The plan engine is resolved on every call, so a later message picks up the plan as
            // it is at that time.
            var planEngine = App.GetService<PelbenorPlanEngine>();
            // Use the plan engine's capability check which handles IXDENIA/BIZ vs others
            return planEngine.HasCloudTranslationCapability();
        }



        private void UpdateTallevikScenesConfig()
        {
            foreach (var item in MyScenesManager.ScenesForTallevik.Config)
            {
                MyTallevikScenesConfig.Add(item);
            }
        }

        public void UpdateCustomScenesConfig()
        {
            // The current UI culture name is mapped to a speech language, with "en-US" passed as
            // the fallback. Its Locale becomes the recognition language of the add entry.
            LanguageInfo languageInfo = MyLanguageHelper.GetSttLanguageInfo(CultureInfo.CurrentUICulture.Name, "en-US");
            // The list is cleared before refilling so repeated calls do not duplicate entries.
            MyCustomScenesConfig.Clear();
            string languageCode = languageInfo.Locale;
            
            // Add built-in device scenes if available
            if (HasPelbenorCam)
            {
                MyCustomScenesConfig.Add(MyScenesManager.SceneForPelbenorCam4K.Config);
            }

            if (HasVocalTranscriber)
            {
                MyCustomScenesConfig.Add(MyScenesManager.SceneForVocalTranscriber.Config);
            }

            // These are the manager's own instances, which UpdateCustomScene later finds by
            // reference. The add entry appended after this loop is the one AddCustomScene inserts
            // in front of.
            foreach (var item in MyScenesManager.ScenesForCustom.Config)
            {
                MyCustomScenesConfig.Add(item);
            }
            // Add scene adding button at the end
            MyCustomScenesConfig.Add(new TranscriberConfig()
            {
                Title = MyLanguageHelper.Add_,
                BuiltInIcon = "icn_add",
                ContentType = Transcript.ContentTypes.General.ToEnumMemberAttrValue(),
                SpeechServiceConfig = new()
                {
                    SpeechRecognitionLanguages = [languageCode]
                },
                SpeechAudioCapturerConfig = new()
                {
                    InputMicrophone = "Default"
                }
            });
        }

        /// <summary>
        /// A fresh Id is assigned before the scene is stored. Insertion at Count - 1 keeps the add
        /// entry last: for example [A, B, add] has Count 3, inserting at 2 gives [A, B, new, add].
        /// On an empty list the index would be -1 and Insert would throw.
        /// </summary>
        public void AddCustomScene(TranscriberConfig newConfig)
        {
            // A copy or a preset made from the add entry carries another preset's Id.
            newConfig.Id = Core.Helpers.Generic.CreateUUID();
            MyScenesManager.AddCustomScene(newConfig);
            MyCustomScenesConfig.Insert(MyCustomScenesConfig.Count - 1, newConfig);
        }
        
        public void RemoveCustomScene(TranscriberConfig item)
        {
            // Both the view list and the manager are updated. ObservableCollection.Remove returns
            // false and changes nothing when the item is absent.
            MyCustomScenesConfig.Remove(item);
            MyScenesManager.RemoveCustomScene(item);
        }

        public void UpdateCustomScene(TranscriberConfig oldConfig, TranscriberConfig newConfig)
        {
            // Find the position of the old config
            int index = MyCustomScenesConfig.IndexOf(oldConfig);
            // IndexOf yields -1 when oldConfig is not shown, so the view list stays unchanged
            // while the manager is still updated below.
            if (index >= 0 && index < MyCustomScenesConfig.Count)
            {
                MyCustomScenesConfig[index] = newConfig;
            }
            MyScenesManager.UpdateCustomScene(oldConfig, newConfig);
        }

        public void UpdateRecordScene(TranscriberConfig newConfig) {
            MyScenesManager.UpdateSceneForRecord(newConfig);
        }

        public void UpdateImportScene(TranscriberConfig newConfig)
        {
            MyScenesManager.UpdateSceneForImport(newConfig);
        }

        public void UpdatePelbenorCam4KScene(TranscriberConfig newConfig)
        {
            MyScenesManager.UpdateSceneForPelbenorCam4K(newConfig);
        }

        public void UpdateVocalTranscriberScene(TranscriberConfig newConfig)
        {
            MyScenesManager.UpdateSceneForVocalTranscriber(newConfig);
        }

        /// <summary>
        /// Ids are compared against record, import, camera and vocal scenes in that order, and the
        /// first match wins. Those four paths update only the manager, not MyCustomScenesConfig.
        /// </summary>
        public void UpdateScene(TranscriberConfig config) {
            if (MyScenesManager.SceneForRecord.Config.Id == config.Id) {
                UpdateRecordScene(config);
            }
            else if (MyScenesManager.SceneForImport.Config.Id == config.Id) {
                UpdateImportScene(config);
            }
            else if (MyScenesManager.SceneForPelbenorCam4K.Config.Id == config.Id) {
                UpdatePelbenorCam4KScene(config);
            }
            else if (MyScenesManager.SceneForVocalTranscriber.Config.Id == config.Id) {
                UpdateVocalTranscriberScene(config);
            }
            else {
                // Custom scenes are looked up in the manager's list. With no matching Id,
                // FirstOrDefault gives null and the incoming config is ignored.
                var customItem = MyScenesManager.ScenesForCustom.Config
                    .FirstOrDefault(c => c.Id == config.Id);

                if (customItem != null)
                {
                    // customItem is the stored instance, so IndexOf in UpdateCustomScene can
                    // locate it in the view list.
                    UpdateCustomScene(customItem, config);
                }
            }
        }

    }   // end of class ScenesPageViewModel
}   // end of namespace Pelbenor.ai.UI
