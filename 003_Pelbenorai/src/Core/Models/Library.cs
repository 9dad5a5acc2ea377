/*
 * Serializable set of transcripts with a format version; with opt-in serialization, only the two
 * properties marked JsonProperty are written or read.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace Pelbenor.ai.Core.Models
{
    [JsonObject(MemberSerialization.OptIn)]
    public partial class Library : ObservableObject
    {
        [ObservableProperty]
        [property: JsonProperty("version")]
        private string _version = "1.0";

        [ObservableProperty]
        [property: JsonProperty("transcripts")]
        private ObservableCollection<Transcript> _transcripts = [];
    }
}
