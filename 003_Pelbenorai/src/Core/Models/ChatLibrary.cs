/*
 * Holds the chat history for JSON storage; opt-in serialization writes only the two properties
 * marked with JsonProperty.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using Pelbenor.ai.Core.Helpers;

namespace Pelbenor.ai.Core.Models
{
    [JsonObject(MemberSerialization.OptIn)]
    public partial class ChatLibrary : ObservableObject
    {
        [ObservableProperty]
        [JsonProperty("version")]
        public partial string Version { get; set; } = "1.0";

        /// <summary>
        /// Starts empty, so a new library serializes an empty array.
        /// </summary>
        [ObservableProperty]
        [JsonProperty("aiChatHistory")]
        public partial ObservableCollection<ChatRecord> History { get; set; } = [];
    }
}
