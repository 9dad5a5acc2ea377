/*
 * A node in a JSON-serialized summary-template tree, holding either a template or a folder whose
 * nested items sit in Children. Title and IsDisabled raise property-change notifications, so a
 * bound view refreshes when either changes. IsDisabled also re-announces the five computed flags
 * derived from it, because those flags have no setters of their own. A null IsDisabled is treated
 * as enabled throughout.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;

namespace Pelbenor.ai.Core.Models
{
    public class SummaryTemplateItem : INotifyPropertyChanged
    {
        public const string TypeTemplate = "template";
        public const string TypeFolder = "folder";

        [JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonPropertyName("isSysBuiltIn")]
        public bool? IsSysBuiltIn { get; set; }

        private string _title = string.Empty;

        [JsonPropertyName("title")]
        public string Title
        {
            get => _title;
            set
            {
                // Returns early on an unchanged value, so setting the same title raises no event.
                if (_title == value) return;
                _title = value;
                OnPropertyChanged();
            }
        }

        [JsonPropertyName("description")]
        public string Description { get; set; } = string.Empty;

        [JsonPropertyName("type")]
        public string Type { get; set; } = SummaryTemplateItem.TypeTemplate;

        [JsonPropertyName("createdAt")]
        public string CreatedAt { get; set; }

        [JsonPropertyName("updatedAt")]
        public string UpdatedAt { get; set; }

        [JsonPropertyName("children")]
        public List<SummaryTemplateItem> Children { get; set; }

        private bool? _isDisabled;

        [JsonPropertyName("isDisabled")]
        public bool? IsDisabled
        {
            get => _isDisabled;
            set
            {
                // The five extra notifications below are how bindings learn that the computed
                // active, disabled and opacity properties changed. Each computed property added
                // later that reads IsDisabled needs its own line here.
                if (_isDisabled == value) return;
                _isDisabled = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsActiveFolder));
                OnPropertyChanged(nameof(IsDisabledFolder));
                OnPropertyChanged(nameof(IsActiveTemplate));
                OnPropertyChanged(nameof(IsDisabledTemplate));
                OnPropertyChanged(nameof(ItemOpacity));
            }
        }

        /// <summary>
        /// Exact, case-sensitive match on "folder". Any other Type, null included, counts as a
        /// template.
        /// </summary>
        [JsonIgnore]
        public bool IsFolder => Type == TypeFolder;

        /// <summary>
        /// Example: a folder with IsDisabled null gives IsActiveFolder true and IsDisabledFolder
        /// false.
        /// </summary>
        [JsonIgnore]
        public bool IsActiveFolder => IsFolder && !(IsDisabled ?? false);

        [JsonIgnore]
        public bool IsDisabledFolder => IsFolder && (IsDisabled ?? false);

        [JsonIgnore]
        public bool IsActiveTemplate => !IsFolder && !(IsDisabled ?? false);

        [JsonIgnore]
        public bool IsDisabledTemplate => !IsFolder && (IsDisabled ?? false);

        /// <summary>
        /// Disabled items get 0.4; false or null gives 1.0.
        /// </summary>
        [JsonIgnore]
        public double ItemOpacity => (IsDisabled ?? false) ? 0.4 : 1.0;

        [JsonIgnore]
        public string ContentFile { get; set; }

        /// <summary>
        /// Builds a new instance on every read, so a caller can change the result without affecting
        /// later reads.
        /// </summary>
        [JsonIgnore]
        public static SummaryTemplateItem DefaultTemplate => new SummaryTemplateItem
        {
            Id = "General",
            Title = "General",
            Type = SummaryTemplateItem.TypeTemplate,
            IsSysBuiltIn = true,
            Description = "General - Universal summary for various content types",
            ContentFile = "general.txt",
            IsDisabled = false
        };

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When the name is omitted, CallerMemberName supplies the calling property's name, so the
        /// Title setter raises "Title".
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
