/*
 * Wraps each remote endpoint in a one-line async method. The relative path goes through
 * API.GetUrl, and the verb, path and a boolean flag go to API.GetResult, whose nullable
 * ResponseMessage is returned as is. Calls with a request object use the generic GetResult<T>
 * overload and pass the DTO along. The rest send only the path, reading ids or enum values out of
 * the DTO to build it. Nothing is cached or validated, so a null DTO whose field feeds the path
 * throws NullReferenceException before any call is made.
 */
using com.dormetro.windows.suncake.dto;
using com.dormetro.windows.suncake.enums;
using com.dormetro.windows.suncake.interfaces;
using com.dormetro.windows.suncake.structs;
using com.dormetro.windows.suncake.utils;
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using static com.dormetro.windows.suncake.dto.ShortUrlDTO;
namespace com.dormetro.windows.suncake.api {
    /// <summary>
    /// Nested static classes group the endpoints by the first path segment: appointments, shorturl
    /// and channels.
    /// </summary>
    public static class V1 {
        public static class Appointments {
            public static async Task<ResponseMessage?> Get() =>
                await API.GetResult(HttpMethod.Get, API.GetUrl("appointments"), true);
            public static async Task<ResponseMessage?> Create(AppointmentsDTO.AppointmentCreateReq dto) =>
                await API.GetResult<AppointmentsDTO.AppointmentCreateReq>(HttpMethod.Post, dto, API.GetUrl("appointments"), true);
            /// <summary>
            /// The id goes into the path and the same DTO is also passed as the request object,
            /// unlike Channels.DeleteChannel, which sends only the path.
            /// </summary>
            public static async Task<ResponseMessage?> Delete(AppointmentsDTO.AppointmentsReq dto) =>
                await API.GetResult<AppointmentsDTO.AppointmentsReq>(HttpMethod.Delete, dto, API.GetUrl($"appointments/{dto.id}"), true);
            public static async Task<ResponseMessage?> Modify(AppointmentsDTO.AppointmentsModifyReq dto) =>
                await API.GetResult<AppointmentsDTO.AppointmentsModifyReq>(HttpMethod.Put, dto, API.GetUrl($"appointments/{dto.id}"), true);
        }
        public static class ShortUrl {
            /// <summary>
            /// dto.url is interpolated into the path as given, and the final flag is false here, as
            /// it is for only three other methods.
            /// </summary>
            public static async Task<ResponseMessage?> Get(ShortUrlReq dto) =>
                await API.GetResult(HttpMethod.Get, API.GetUrl($"shorturl/{dto.url}"), false);
        }
        public static class Channels {
            public static async Task<ResponseMessage?> GetChannels() =>
                await API.GetResult(HttpMethod.Get, API.GetUrl("channels"), true);
            public static async Task<ResponseMessage?> CreateChannel(channelDTO.ChannelCreateReq dto) =>
                await API.GetResult<channelDTO.ChannelCreateReq>(HttpMethod.Post, dto, API.GetUrl("channels"), true);
            /// <summary>
            /// This GET still hands its DTO, with id, from and to, to GetResult&lt;T&gt;.
            /// </summary>
            public static async Task<ResponseMessage?> GetHistories(channelDTO.ChannelGetHistoriesReq dto) =>
                await API.GetResult<channelDTO.ChannelGetHistoriesReq>(HttpMethod.Get, dto, API.GetUrl("channels/histories"), false);
            /// <summary>
            /// Builds channels/stream/{id}/{language}/{gender} from the three fields this DTO
            /// inherits from Admin.RemoveHLSFileReq, turning both enums into text with
            /// GetEnumMemberValue; the DTO itself is not passed.
            /// </summary>
            public static async Task<ResponseMessage?> GetTTSm3u8Url(channelDTO.ChannelGetTTSm3u8UrlReq dto) =>
                await API.GetResult(HttpMethod.Get, API.GetUrl($"channels/stream/{dto.id}/{dto.language.GetEnumMemberValue()}/{dto.gender.GetEnumMemberValue()}"), false);
            public static async Task<ResponseMessage?> DeleteChannel(channelDTO.ChannelsReq dto) =>
                await API.GetResult(HttpMethod.Delete, API.GetUrl($"channels/{dto.id}"), true);
            /// <summary>
            /// ChannelUpdateReq has no id, so the target channel comes in as a separate argument,
            /// and the DTO holds only title, capacity and languages.
            /// </summary>
            public static async Task<ResponseMessage?> UpdateChannel(string channelId, channelDTO.ChannelUpdateReq dto) =>
                await API.GetResult<channelDTO.ChannelUpdateReq>(HttpMethod.Patch, dto, API.GetUrl($"channels/{channelId}"), true);
            public static async Task<ResponseMessage?> GetChannelCapacity(channelDTO.ChannelsReq dto) =>
                await API.GetResult(HttpMethod.Get, API.GetUrl($"channels/{dto.id}/capacity"), true);
            public static async Task<ResponseMessage?> SSEEvents(channelDTO.SSEventsReq dto) =>
                await API.GetResult<channelDTO.SSEventsReq>(HttpMethod.Get, dto, API.GetUrl($"channels/{dto.id}/events"), true);
            /// <summary>
            /// Purge, Rating and Summary are POSTs that pass no request object; Rating alone uses a
            /// false flag.
            /// </summary>
            public static async Task<ResponseMessage?> Purge(channelDTO.ChannelsReq dto) =>
                await API.GetResult(HttpMethod.Post, API.GetUrl($"channels/{dto.id}/purge"), true);
            public static async Task<ResponseMessage?> Rating(channelDTO.ChannelsReq dto) =>
                await API.GetResult(HttpMethod.Post, API.GetUrl($"channels/{dto.id}/rating"), false);
            public static async Task<ResponseMessage?> GetChannelSize(channelDTO.ChannelsReq dto) =>
                await API.GetResult(HttpMethod.Get, API.GetUrl($"channels/{dto.id}/size"), true);
            public static async Task<ResponseMessage?> Summary(channelDTO.ChannelsReq dto) =>
                await API.GetResult(HttpMethod.Post, API.GetUrl($"channels/{dto.id}/summary"), true);
            /// <summary>
            /// FetchChannel shares the channels path with GetChannels but also passes id and
            /// short_url. RemoveHLSFile targets channels/stream/{id} while its DTO also carries
            /// language and gender.
            /// </summary>
            public static class Admin {
                public static async Task<ResponseMessage?> FetchChannel(channelDTO.Admin.FetchChannelReq dto) =>
                    await API.GetResult<channelDTO.Admin.FetchChannelReq>(HttpMethod.Get, dto, API.GetUrl("channels"), true);
                public static async Task<ResponseMessage?> RemoveHLSFile(channelDTO.Admin.RemoveHLSFileReq dto) =>
                    await API.GetResult<channelDTO.Admin.RemoveHLSFileReq>(HttpMethod.Delete, dto, API.GetUrl($"channels/stream/{dto.id}"), true);
            }
        }
    }
}
