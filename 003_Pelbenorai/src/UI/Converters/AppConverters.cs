/*
 * Holds one-way value converters for XAML bindings. They fill a "%@" placeholder in locale texts,
 * show a summary template's localized title, and map a bool to a chat bubble's side, column,
 * speaker name, initials and colour, or to a column's width. Each Convert checks only for a boxed
 * true or for the expected type. Null and other values therefore take the false or empty branch.
 * For example, the text "Saved in %@" with parameter "Notes" shows as "Saved in Notes", and a null
 * parameter just drops the placeholder.
 */
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;

namespace Pelbenor.ai.UI.Converters
{
    /// <summary>
    /// The app's own value converters that the pages name from App.xaml.
    /// </summary>
    public partial class PercentAtFormatConverter : IValueConverter
    {
        // The locale texts use "%@" as their placeholder: the parameter fills it.
        public object Convert(object value, Type targetType, object parameter, string language)
            => (value as string ?? string.Empty).Replace("%@", parameter?.ToString() ?? string.Empty);

        /// <summary>
        /// ConvertBack throws in every converter here, so they suit only bindings that flow from
        /// source to target.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, string language) => throw new NotSupportedException();
    }

    public partial class SummaryTemplateTitleConverter : IValueConverter
    {
        /// <summary>
        /// Anything other than a SummaryTemplateItem, null included, shows as an empty title.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, string language)
            => value is SummaryTemplateItem item ? SummaryTemplateTitleHelper.GetLocalizedTitle(item) : string.Empty;

        public object ConvertBack(object value, Type targetType, object parameter, string language) => throw new NotSupportedException();
    }

    /// <summary>true (shown on the right) → Right, else Left.</summary>
    public partial class BoolToAlignmentConverter : IValueConverter
    {
        /// <summary>
        /// Only a boxed true matches; false, null or a value that is not a bool all give Left.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, string language)
            => value is true ? HorizontalAlignment.Right : HorizontalAlignment.Left;

        public object ConvertBack(object value, Type targetType, object parameter, string language) => throw new NotSupportedException();
    }

    /// <summary>true (shown on the right) → column 1, else 0.</summary>
    public partial class BoolToColumnIndexConverter : IValueConverter
    {
        /// <summary>
        /// The index is meant for Grid.Column, so the grid needs at least two columns for the true
        /// case.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, string language) => value is true ? 1 : 0;

        public object ConvertBack(object value, Type targetType, object parameter, string language) => throw new NotSupportedException();
    }

    /// <summary>A chat line from the assistant (true) or from the user.</summary>
    public partial class BoolToPersonNameConverter : IValueConverter
    {
        /// <summary>
        /// These are fixed English texts, not locale strings. The full name reads You while the
        /// initials converter below uses Me.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, string language) => value is true ? "AI" : "You";

        public object ConvertBack(object value, Type targetType, object parameter, string language) => throw new NotSupportedException();
    }

    public partial class BoolToPersonInitialsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language) => value is true ? "AI" : "Me";

        public object ConvertBack(object value, Type targetType, object parameter, string language) => throw new NotSupportedException();
    }

    public partial class BoolToPersonColorConverter : IValueConverter
    {
        /// <summary>
        /// A new brush is created on every conversion, with SteelBlue for the assistant and Gray
        /// for the user.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, string language)
            => new SolidColorBrush(value is true ? Colors.SteelBlue : Colors.Gray);

        public object ConvertBack(object value, Type targetType, object parameter, string language) => throw new NotSupportedException();
    }

    /// <summary>A column that shows only while its feature is usable: true → *, false → 0.</summary>
    public partial class BoolToColumnWidthConverter : IValueConverter
    {
        /// <summary>
        /// GridLength(0) is zero pixels, so the column collapses. One star takes a single share of
        /// the space left over.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, string language)
            => value is true ? new GridLength(1, GridUnitType.Star) : new GridLength(0);

        public object ConvertBack(object value, Type targetType, object parameter, string language) => throw new NotSupportedException();
    }
}
