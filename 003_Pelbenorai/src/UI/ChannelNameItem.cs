/*
 * Holds a channel's index and editable name, with index-based display and placeholder text.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Pelbenor.ai.UI {
  public partial class ChannelNameItem : ObservableObject {
    public int Index { get; init; }
    public string IndexText => Index.ToString();

    /// <summary>
    /// The toolkit generates a change-notifying Name property from this field.
    /// </summary>
    [ObservableProperty]
    private string _name = "";
    /// <summary>
    /// For example, Index 3 gives "Speaker-3".
    /// </summary>
    public string PlaceholderText => $"Speaker-{Index}";
  }
}
