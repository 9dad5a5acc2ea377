using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Pelbenor.ai.Core.Extensions;

public static class TextBoxExtensions
{
    /// <summary>
    /// Focuses the text box and puts the caret at the given index, with nothing selected.
    /// </summary>
    public static void FocusWithCaretIndex(this TextBox textBox, int caretIndex)
    {
        textBox.Focus(FocusState.Programmatic);
        textBox.Select(caretIndex, 0);
    }
}
