using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Helpers;

namespace Pelbenor.ai.Core.Models
{
    [JsonObject(MemberSerialization.OptIn)]
    public partial class ChatRecord : ObservableObject
    {
        [ObservableProperty]
        [JsonProperty("uuid")]
        public partial string Uuid { get; set; } = "";

        [JsonProperty("title")]
        [ObservableProperty]
        public partial string Title { get; set; } = "";


        [JsonProperty("createdAt")]
        [ObservableProperty]
        public partial DateTime? CreatedAt { get; set; }

        /// <summary>
        /// Loaded lazily on first DetailData access and cached; once set it is never reloaded from
        /// disk.
        /// </summary>
        private ChatRecordDetailData _detailData;
        private SafeJsonManagerAsync<ChatRecordDetailData> _detailDataManager;

        /// <summary>
        /// Any failure to build the path or load yields an empty ChatRecordDetailData, so callers
        /// never see an exception. The getter never returns null unless Load itself returns null.
        /// </summary>
        public ChatRecordDetailData DetailData
        {
            get
            {
                if (_detailData == null)
                {
                    try
                    {
                        // Path depends on Uuid, so Uuid must be set before the first access or
                        // save.
                        var detailPath = PathHelper.GetDetailDataFilePath(this.Uuid);

                        // Ensure we have a SafeJsonManagerAsync instance
                        if (_detailDataManager == null)
                        {
                            _detailDataManager = new SafeJsonManagerAsync<ChatRecordDetailData>(detailPath);
                        }

                        // Load the detail data
                        _detailData = _detailDataManager.Load();
                    }
                    catch (Exception ex)
                    {
                        // Fallback to empty data if load fails; not cached so a later access retries
                        return new ChatRecordDetailData();
                    }
                }

                return _detailData;
            }
        }

        /// <summary>
        /// Saves the detail data to disk.
        /// </summary>
        public async Task SaveDetailData()
        {
            // The manager may not exist yet when saving before any read, so it is created here the
            // same way the getter does.
            if (_detailDataManager == null)
            {
                var detailPath = PathHelper.GetDetailDataFilePath(this.Uuid);
                _detailDataManager = new SafeJsonManagerAsync<ChatRecordDetailData>(detailPath);
            }

            // Going through DetailData loads the file first if nothing is cached, so saving an
            // untouched record rewrites what it read.
            var data = DetailData;
            if (_detailData == null)
            {
                // Nothing could be loaded, so the file on disk is left untouched.
                return;
            }

            await _detailDataManager.SaveAsync(data);
        }

        /// <summary>
        /// Deletes the conversation file from disk and resets the in-memory data.
        /// </summary>
        public async Task DeleteDetailData()
        {
            // Without a manager, neither a load nor a save has happened on this instance, so it is
            // created here and the conversation file is still deleted.
            if (_detailDataManager == null)
            {
                var detailPath = PathHelper.GetDetailDataFilePath(this.Uuid);
                _detailDataManager = new SafeJsonManagerAsync<ChatRecordDetailData>(detailPath);
            }

            await _detailDataManager.DeleteAsync(true);
            // Replaced with empty data rather than null, so a later DetailData access does not
            // reload the deleted file.
            _detailData = new ChatRecordDetailData(); // reset in-memory
        }



    }
}
