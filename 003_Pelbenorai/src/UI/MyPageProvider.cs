using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI;

/// <summary>
/// Builds the tool windows that MainWindowPage opens (background tasks, model manager), each owned
/// by the main window.
/// </summary>
internal static class MyPageProvider
{
    public static T GetService<T>() where T : BaseWindow
        => (T)Activator.CreateInstance(typeof(T), App.MainWindow)!;
}
