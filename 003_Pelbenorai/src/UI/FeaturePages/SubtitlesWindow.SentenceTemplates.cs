/*
 * Builds three WinUI data templates from XAML strings at run time: a round color swatch with a
 * selection ring and a delete menu item, and two subtitle sentence layouts, one for the
 * translation and one for the original. Each sentence layout shows the speaker, the display text,
 * and a third row of text whose visibility is bound to boolean flags through a
 * BoolToVisibilityConverter. Each template is parsed on the first read of its public property and
 * cached in a nullable field, so later reads return that same instance.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Markup;
using WinUIEx;

namespace Pelbenor.ai.UI.FeaturePages;

public sealed partial class SubtitlesWindow : WindowEx
{
    /// <summary>
    /// XamlReader parses each string on its own, with no surrounding page, so every template root
    /// must declare these namespaces itself: the default presentation namespace, x for x:Key, and
    /// converters for the toolkit converter. The sentence templates use $$$ because their nested
    /// markup extensions end in "}}", which a $$ string would read as an interpolation close.
    /// </summary>
    private const string TemplateNamespaces =
        "xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" " +
        "xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" " +
        "xmlns:converters=\"using:CommunityToolkit.WinUI.Converters\"";

    //颜色色板：颜色、选中标记、删除菜单
    private const string ColorSwatchTemplateXaml = $$"""
        <DataTemplate {{TemplateNamespaces}}>
            <Grid Width="32" Height="32">
                <Grid.ContextFlyout>
                    <MenuFlyout>
                        <MenuFlyoutItem Text="{Binding Group.MyResourceProvider.Floating_Subtitle_Color_Delete}" />
                    </MenuFlyout>
                </Grid.ContextFlyout>
                <Border CornerRadius="16" Background="{Binding Brush}" />
                <Border CornerRadius="16"
                        BorderThickness="2"
                        BorderBrush="{ThemeResource AccentFillColorDefaultBrush}"
                        Visibility="{Binding SelectionVisibility}" />
            </Grid>
        </DataTemplate>
        """;

    //译文字幕：说话人、译文、第二语言原文
    private const string TranslationSentenceTemplateXaml = $$$"""
        <DataTemplate {{{TemplateNamespaces}}}>
            <Grid>
                <Grid.Resources>
                    <converters:BoolToVisibilityConverter x:Key="BoolToVisibility" />
                </Grid.Resources>
                <Grid.RowDefinitions>
                    <RowDefinition Height="Auto" />
                    <RowDefinition Height="Auto" />
                    <RowDefinition Height="Auto" />
                </Grid.RowDefinitions>
                <TextBlock Grid.Row="0" Text="{Binding SpeakerId}" />
                <TextBlock Grid.Row="1" Text="{Binding TranslationDisplayText}" TextWrapping="Wrap" />
                <TextBlock Grid.Row="2"
                           Text="{Binding TextByLocale2}"
                           TextWrapping="Wrap"
                           Visibility="{Binding IsTextByLocale1Original, Converter={StaticResource BoolToVisibility}}" />
                <TextBlock Grid.Row="2"
                           Text="{Binding TextByLocale2}"
                           TextWrapping="Wrap"
                           Visibility="{Binding IsTextByLocale2Original, Converter={StaticResource BoolToVisibility}}" />
            </Grid>
        </DataTemplate>
        """;

    //原文字幕：说话人、原文、第一语言文本
    private const string OriginalSentenceTemplateXaml = $$$"""
        <DataTemplate {{{TemplateNamespaces}}}>
            <Grid>
                <Grid.Resources>
                    <converters:BoolToVisibilityConverter x:Key="BoolToVisibility" />
                </Grid.Resources>
                <Grid.RowDefinitions>
                    <RowDefinition Height="Auto" />
                    <RowDefinition Height="Auto" />
                    <RowDefinition Height="Auto" />
                </Grid.RowDefinitions>
                <TextBlock Grid.Row="0" Text="{Binding SpeakerId}" />
                <TextBlock Grid.Row="1" Text="{Binding OriginalDisplayText}" TextWrapping="Wrap" />
                <TextBlock Grid.Row="2"
                           Text="{Binding TextByLocale1}"
                           TextWrapping="Wrap"
                           Visibility="{Binding IsTextByLocale1Original, Converter={StaticResource BoolToVisibility}}" />
                <TextBlock Grid.Row="2"
                           Text="{Binding TextByLocale1}"
                           TextWrapping="Wrap"
                           Visibility="{Binding IsTextByLocale2Original, Converter={StaticResource BoolToVisibility}}" />
            </Grid>
        </DataTemplate>
        """;

    /// <summary>
    /// Each of these fields stays null until its property is first read.
    /// </summary>
    private DataTemplate? colorSwatchTemplate;
    private DataTemplate? translationSentenceTemplate;
    private DataTemplate? originalSentenceTemplate;

    /// <summary>
    /// On the first read, ??= parses the XAML and stores the result. Every later read skips parsing
    /// and returns the stored template.
    /// </summary>
    public DataTemplate ColorSwatchTemplate => colorSwatchTemplate ??= LoadTemplate(ColorSwatchTemplateXaml);

    /// <summary>
    /// This is cached in the same way as the swatch template, but it uses the translation layout.
    /// </summary>
    public DataTemplate TranslationSentenceTemplate => translationSentenceTemplate ??= LoadTemplate(TranslationSentenceTemplateXaml);

    /// <summary>
    /// This is cached in the same way again, but it uses the original-text layout.
    /// </summary>
    public DataTemplate OriginalSentenceTemplate => originalSentenceTemplate ??= LoadTemplate(OriginalSentenceTemplateXaml);

    private static DataTemplate LoadTemplate(string xaml)
    {
        // XamlReader.Load returns object, so the result is cast. The cast holds only because each
        // string's root element is a DataTemplate. Invalid XAML makes Load throw.
        return (DataTemplate)XamlReader.Load(xaml);
    }
}
