/*
 * Builds, in code, the visual tree for one transcript sentence item: a Grid of text boxes, text
 * blocks, a button, an ellipse and an image, each bound to a property of whatever DataContext the
 * Grid gets. CreateSentenceItemLayout asks CreateBinding for every binding. CreateBinding calls
 * FindConverter only when a converter key is passed. FindConverter looks the key up in the page's
 * resources first and then in the application's.
 */
using CsvHelper;
using NAudio.Wave;
using System;
using System.IO;
using System.Text.Json;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.UI;
using Pelbenor.ai.UI.Base;
using Windows.Storage.Pickers;
using Windows.System;
using LanguageDetection;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;

namespace Pelbenor.ai.UI;
public sealed partial class TranscriptRecordPage : BasePage, ITranscriptRecordPageViewModelDelegate
{

    #region Sentence Item Layout
    /// <summary>
    /// No values are set here; every shown value and visibility comes from a binding, so the Grid
    /// shows nothing useful until a DataContext is available.
    /// </summary>
    private Grid CreateSentenceItemLayout()
    {
        var translatedTextBox = new TextBox();
        // Editability follows IsTranslatedCompleteSentence as passed through the converter stored
        // under BoolNegationConverter.
        translatedTextBox.SetBinding(TextBox.IsReadOnlyProperty, CreateBinding("IsTranslatedCompleteSentence", "BoolNegationConverter"));
        translatedTextBox.SetBinding(TextBox.TextProperty, CreateBinding("TranslatedText"));

        var timestampTextBlock = new TextBlock();
        timestampTextBlock.SetBinding(TextBlock.TextProperty, CreateBinding("DisplayTimestamp"));

        var genderSymbolTextBlock = new TextBlock();
        genderSymbolTextBlock.SetBinding(TextBlock.TextProperty, CreateBinding("SpeakerGender", "GenderSymbolConverter"));
        var genderButton = new Button { Content = genderSymbolTextBlock };
        genderButton.SetBinding(UIElement.VisibilityProperty, CreateBinding("HasGender", "BoolToVisibilityConverter"));

        var speakerIdTextBox = new TextBox();
        speakerIdTextBox.SetBinding(TextBox.TextProperty, CreateBinding("SpeakerId"));
        // SpeakerId supplies both the text and, through its own converter, the visibility of this
        // box.
        speakerIdTextBox.SetBinding(UIElement.VisibilityProperty, CreateBinding("SpeakerId", "StringVisibilityConverter"));

        var speakerColorEllipse = new Microsoft.UI.Xaml.Shapes.Ellipse();
        // GuestIndex feeds three bindings through three different converters. The ellipse and the
        // number share IsVoiceprintBall for visibility, while the seat icon uses IsMicSeat.
        speakerColorEllipse.SetBinding(Microsoft.UI.Xaml.Shapes.Shape.FillProperty, CreateBinding("GuestIndex", "SpeakerColorConverter"));
        speakerColorEllipse.SetBinding(UIElement.VisibilityProperty, CreateBinding("IsVoiceprintBall", "BoolToVisibilityConverter"));

        var seatIconImage = new Image();
        seatIconImage.SetBinding(Image.SourceProperty, CreateBinding("GuestIndex", "SeatIconConverter"));
        seatIconImage.SetBinding(UIElement.VisibilityProperty, CreateBinding("IsMicSeat", "BoolToVisibilityConverter"));

        var speakerNumberTextBlock = new TextBlock();
        speakerNumberTextBlock.SetBinding(TextBlock.TextProperty, CreateBinding("GuestIndex", "SpeakerNumberConverter"));
        speakerNumberTextBlock.SetBinding(UIElement.VisibilityProperty, CreateBinding("IsVoiceprintBall", "BoolToVisibilityConverter"));

        // Children go in with no row, column or alignment set in this method.
        var root = new Grid();
        root.Children.Add(translatedTextBox);
        root.Children.Add(timestampTextBlock);
        root.Children.Add(genderButton);
        root.Children.Add(speakerIdTextBox);
        root.Children.Add(speakerColorEllipse);
        root.Children.Add(seatIconImage);
        root.Children.Add(speakerNumberTextBlock);
        return root;
    }

    /// <summary>
    /// Each binding is OneWay and has no Source, so it reads from the DataContext and never writes
    /// control changes back, including text typed into either TextBox.
    /// </summary>
    private Binding CreateBinding(string path, string? converterKey = null)
    {
        var binding = new Binding
        {
            Path = new PropertyPath(path),
            Mode = BindingMode.OneWay
        };
        if (converterKey != null)
        {
            binding.Converter = FindConverter(converterKey);
        }
        return binding;
    }

    private IValueConverter FindConverter(string key)
    {
        // A page resource wins over an application resource with the same key. A resource that is
        // not an IValueConverter makes the cast throw InvalidCastException.
        return (IValueConverter)(Resources.ContainsKey(key) ? Resources[key] : Application.Current.Resources[key]);
    }

    #endregion
}
