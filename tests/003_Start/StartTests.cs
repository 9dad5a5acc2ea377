// Job: the app's start from the build output: the language list and UI texts embedded
// in the app, and the folders ResourceProvider reads beside the program.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Languages;
using Pelbenor.ai.Themes.Resource;
using Pelbenorai.Tests.Common;
using WinAppTools.MultiLanguage;
using Xunit;

namespace Pelbenorai.Tests.Start;

[Collection(AppServicesCollection.Name)]
public class StartTests
{
    [Fact]
    public async Task LanguagesTextsAndResourceFoldersShipWithTheProgram()
    {
        // The start's base container holds the AppSettings the language pickers read.
        AppBaseServices.Set(new ServiceCollection().AddSingleton(new AppSettings()).BuildServiceProvider());
        try
        {
            var languageHelper = LocalizationHelperBase.CreateInstance<LanguageHelper>("");
            Assert.Equal("Off", languageHelper.Off_);

            await languageHelper.BuildLanguageInfoPicker();
            Assert.NotEmpty(languageHelper.UiLanguageInfos);
            Assert.Equal("en-US", languageHelper.UiLanguageInfos[0].Item2.Locale);
        }
        finally
        {
            AppBaseServices.Set(null);
        }

        // WinUI's SvgImageSource can't be made off Windows: the provider has to get past its
        // folder checks to the icons.
        var error = Record.Exception(() => new ResourceProvider("", "", "", "", ElementTheme.Light));
        Assert.IsNotType<DirectoryNotFoundException>(error);
    }
}
