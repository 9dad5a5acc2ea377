/*
 * Holds request payloads for session endpoints as nested classes under one static container, each
 * implementing IDto directly or through a base. Several requests extend SessionsReq to inherit
 * session_id. The TTS playlist request reuses the admin HLS removal shape, so both carry the
 * session, language and gender.
 */
using com.dormetro.windows.suncake.enums;
using com.dormetro.windows.suncake.interfaces;

namespace com.dormetro.windows.suncake.dto;

public static class SessionDTO
{
    public class SessionCreateReq : IDto
    {
        public int capacity { get; set; }
        public VoiceGenderEnum[] genders { get; set; }
        public bool is_fgs { get; set; }
        public LanguageEnum[] languages { get; set; }
        public string title { get; set; }
    }

    public class SessionsReq : IDto
    {
        public string session_id { get; set; }
    }

    /// <summary>
    /// Unlike SessionCreateReq, this carries no genders or is_fgs, only title, capacity and
    /// languages.
    /// </summary>
    public class SessionUpdateReq : IDto
    {
        public string title { get; set; }
        public int capacity { get; set; }
        public LanguageEnum[] languages { get; set; }
    }

    /// <summary>
    /// Adds a from/to pair on top of the inherited session_id.
    /// </summary>
    public class SessionGetHistoriesReq : SessionsReq
    {
        public int from { get; set; }
        public int to { get; set; }
    }
    
    public class SessionGetTTSm3u8UrlReq : Admin.RemoveHLSFileReq
    {
    }

    public class SessionsTTSReq : SessionsReq
    {
        public LanguageEnum language { get; set; }
        public VoiceGenderEnum gender { get; set; }
    }

    public class SSEventsReq : SessionsReq
    {
        public SSETypeEnum type;
    }

    /// <summary>
    /// Pairs a client role and viewer id with the inherited session_id.
    /// </summary>
    public class SessionsWSReq : SessionsReq
    {
        public ClientTypeEnum role { get; set; }
        public string viewer_id { get; set; }
    }

    public static class Admin
    {
        public class FetchSessionReq : IDto
        {
            public string session_id { get; set; }
            public string short_url { get; set; }
        }

        public class RemoveHLSFileReq : IDto
        {
            public string session_id { get; set; }
            public LanguageEnum language { get; set; }
            public VoiceGenderEnum gender { get; set; }
        }
    }
}
