/*
 * Plain options object naming an application data folder and a local settings file.
 */
namespace Pelbenor.ai.Core.Models
{
    public class LocalSettingsOptions
    {
        public string ApplicationDataFolder
        {
            get;
            set;
        }

        public string LocalSettingsFile
        {
            get;
            set;
        }
    }
}
