namespace Pelbenorai.Tests.Common;

/// <summary>
/// Removes a test's user folder after the user context is reset. The app's stores save in the
/// background (fire and forget), so a last save may still be writing its file when the test ends.
/// </summary>
public static class UserFolder
{
    public static async Task DeleteAsync(string dir)
    {
        for (var attempt = 1; ; attempt++)
        {
            try
            {
                Directory.Delete(dir, true);
                return;
            }
            catch (IOException) when (attempt < 50)
            {
                await Task.Delay(100);
            }
        }
    }
}
