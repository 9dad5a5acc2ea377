// Older variant of OnHighlightMatchText (selects by UID and switches MyTabControl/MyTab1 of another program version); TranscriptRecordPage.DialogsAndColorPickers.cs highlights the match by SentenceIndex/StartPosition/Length now; kept out of the build (<Compile Remove="src\UI\OlderVariants\**" />).
using DevWinUI;
using Dormetro.LocalASR.Core;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.FeaturePages;

namespace Pelbenor.ai.UI;

public sealed partial class TranscriptRecordPage
{
    public void OnHighlightMatchText(MatchTextLocation highlightTextLocation)
    {
        MyDispatcherQueue.TryEnqueue(() =>
        {
            ViewModel.TranscribeSelectUID = highlightTextLocation.UID;
            MySentencesView.ScrollIntoView(MySentencesView.SelectedItem);
            // The tab switches only when the match belongs to the other view than the one shown.
            // Any selected item that is not a TabViewItem leaves the tab as is.
            if (MyTabControl.SelectedItem is TabViewItem viewItem && highlightTextLocation.IsTranscriptWindow != (viewItem == MyTab1))
            {
                MyTabControl.SelectedItem = MyTab1;
            }
        });
    }
}
