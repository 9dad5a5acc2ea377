/*
 * Gathers basic host details: the region name, a Windows 10 or 11 label, the raw OS version, a
 * fixed OS code, and the WMI manufacturer and model.
 */
using com.dormetro.windows.license.enums;
using System;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;

namespace com.dormetro.windows.license.utils
{
    /// <summary>
    /// 系統資訊工具類別，提供取得國家、OS 版本、機型等系統資訊
    /// </summary>
    public static class SystemInfo
    {
        public static string GetCountry()
        {
            return (new System.Globalization.RegionInfo(System.Globalization.CultureInfo.CurrentCulture.Name)).EnglishName;
        }

        public static string GetOSVersionEnum()
        {
            // Build 22000 and above is labeled Windows11 and anything lower Windows10; for
            // example, build 19045 gives "Windows10".
            OSVersionEnum os = (System.Environment.OSVersion.Version.Build >= 22000) ? OSVersionEnum.Windows11 : OSVersionEnum.Windows10;
            return System.Enum.GetName(typeof(OSVersionEnum), os);
        }

        public static string GetOSVersionDetails()
        {
            return System.Environment.OSVersion.Version.ToString();
        }

        public static int GetOS()
        {
            return (int)OSEnum.Windows;
        }

        public static string GetMachineModel()
        {
            string model = string.Empty;
            // Takes the first Win32_ComputerSystem object that has both Manufacturer and Model and
            // joins them with a space; if none qualifies, the result stays an empty string.
            using (var searcher = new ManagementObjectSearcher(new SelectQuery("Select * from Win32_ComputerSystem")))
            {
                foreach (var o in searcher.Get())
                {
                    var obj = (ManagementObject)o;
                    // Refreshes the object's properties before they are read.
                    obj.Get();
                    if (obj != null && obj["Manufacturer"] != null && obj["Model"] != null)
                    {
                        var manufacturer = obj["Manufacturer"].ToString();
                        var prod = obj["Model"].ToString();
                        model = $"{manufacturer} {prod}";
                        break;
                    }
                }
            }

            return model;
        }
    }
}
