/*
 * Declares the request objects that V1 either passes to the API layer or reads to build path
 * segments; most of them get the id through ChannelsReq inheritance.
 */
using com.dormetro.windows.suncake.enums;
using com.dormetro.windows.suncake.interfaces;
using com.dormetro.windows.suncake.utils;
using System.Linq;

namespace com.dormetro.windows.suncake.dto {
    public static class channelDTO {

        #region Dto for API Request

        #region SSE only
        /// <summary>
        /// Adds the event type to the inherited id; V1.Channels.SSEEvents puts the id into the path
        /// and passes the whole object.
        /// </summary>
        public class SSEventsReq : ChannelsReq {
            public SSETypeEnum type { get; set; }
        }
        #endregion
        public class ChannelCreateReq : IDto {
            public int capacity { get; set; }
            public VoiceGenderEnum[] genders { get; set; }
            public bool is_taldatec { get; set; }
            public LanguageEnum[] languages { get; set; }
            public int license { get; set; }
            public string title { get; set; }
        }
        public class ChannelsReq : IDto {
            public string id { get; set; }
        }
        /// <summary>
        /// Has no id of its own, so V1.Channels.UpdateChannel takes the channel id as a separate
        /// argument.
        /// </summary>
        public class ChannelUpdateReq : IDto {
            public string title { get; set; }
            public int capacity { get; set; }
            public LanguageEnum[] languages { get; set; }
        }
        public class ChannelGetHistoriesReq : ChannelsReq {
            /// <summary>
            /// As int properties, from and to are 0 when the caller leaves them unset.
            /// </summary>
            public int from { get; set; }
            public int to { get; set; }
        }
        /// <summary>
        /// Inherits id, language and gender from Admin.RemoveHLSFileReq rather than from
        /// ChannelsReq, so any change to that admin type also changes the stream path built in
        /// V1.Channels.GetTTSm3u8Url.
        /// </summary>
        public class ChannelGetTTSm3u8UrlReq : Admin.RemoveHLSFileReq { }
        public class ChannelsTTSReq : ChannelsReq {
            public LanguageEnum language { get; set; }
            public VoiceGenderEnum gender { get; set; }
        }
        public class ChannelsWSReq : ChannelsReq {
            public ClientTypeEnum role { get; set; }
            public string viewer_id { get; set; }
        }

        public static class Admin {
            public class FetchChannelReq : IDto {
                public string id { get; set; }
                public string short_url { get; set; }
            }
            public class RemoveHLSFileReq : IDto {
                public string id { get; set; }
                public LanguageEnum language { get; set; }
                public VoiceGenderEnum gender { get; set; }
            }
        }
        #endregion

    }
}
