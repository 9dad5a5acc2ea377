/*
 * One chat message with text, speaker and time; the JSON constructor derives IsFromGpt from the
 * speaker id, and IsFromGpt itself is not serialized.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using System;

namespace Pelbenor.ai.Core.Models
{
    [JsonObject(MemberSerialization.OptIn)]
    public partial class ChatSentence : ObservableObject
    {
        [ObservableProperty]
        [JsonProperty("text")]
        public partial string Text { get; set; }

        [ObservableProperty]
        [JsonProperty("speakerId")]
        public partial string SpeakerId { get; set; }

        [ObservableProperty]
        [JsonProperty("timestamp")]
        public partial DateTime Timestamp { get; set; }

        [ObservableProperty]
        public partial bool IsFromGpt { get; set; }

        [JsonConstructor]
        public ChatSentence(string text, string speakerId, DateTime timestamp)
        {
            Text = text;
            SpeakerId = speakerId;
            Timestamp = timestamp;
            UpdateIsFromGpt();
        }

        /// <summary>
        /// Only the exact, case-sensitive id "assistant" gives true, and null gives false; it runs
        /// only from the constructor, so a later SpeakerId change leaves IsFromGpt as it was.
        /// </summary>
        private void UpdateIsFromGpt()
        {
            IsFromGpt = (SpeakerId == "assistant");
        }
    }
}
