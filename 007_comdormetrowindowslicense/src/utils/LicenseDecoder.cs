/*
 * Turns a license key into a LicenseInfo in two stages. LicenseDecrypt maps each key character to
 * a digit through licenseCharGroup and keeps spaces. Decode then splits the digit string into five
 * groups, checks a checksum, and extracts the product code, type, years, months, days and serial
 * number. GetLicenseInfoFromEncodeLicense runs both stages and accepts only license types "0" and
 * "1".
 */
using System;
using System.Linq;

namespace com.dormetro.windows.license.utils
{
    public class LicenseDecoder
    {
        /// <summary>
        /// The index of the group that contains a character becomes that character's decoded digit,
        /// so there are ten groups for the digits 0 to 9.
        /// </summary>
        static string[] licenseCharGroup = new string[] { "XCAK2", "PMEV", "J4U", "W8", "9N", "BY3", "RH6", "5GS", "7LT", "FZ" };

        /// <summary>
        /// Returns null with isSuccess false if Decode rejects the key or the type digit is not "0"
        /// or "1". StartDateString is not set here, so it keeps its empty default.
        /// </summary>
        public static LicenseInfo GetLicenseInfoFromEncodeLicense(string license, out bool isSuccess)
        {
            isSuccess = false;
            var decodedLicense = LicenseDecrypt(license);
            LicenseInfo ret = null;
            string productCode, licenseType, years, months, days, serialNo;
            if (Decode(decodedLicense, out productCode, out licenseType, out years, out months, out days, out serialNo))
            {
                if (licenseType == "0" || licenseType == "1")
                {
                    isSuccess = true;
                    ret = new LicenseInfo();
                    ret.IsFormalLicense = true;
                    // Stores the key as it was given, not the decoded digits.
                    ret.EncodeLicense = license;

                    ret.ProductCode = productCode;
                    ret.Type = licenseType;
                    ret.Years = years;
                    ret.Months = months;
                    ret.Days = days;
                    ret.SerialNo = serialNo;
                }
            }
            return ret;
        }

        /// <summary>
        /// Any character that is neither a space nor in a group is dropped, so the output can be
        /// shorter than the input.
        /// </summary>
        public static string LicenseDecrypt(string text)
        {
            string sRet = string.Empty;
            char[] chars = text.ToCharArray();

            foreach (char val in chars)
            {
                // Spaces are passed through so that Decode can split the result into groups.
                if (val != ' ')
                {
                    for (int i = 0; i < licenseCharGroup.Length; i++)
                    {
                        if (licenseCharGroup[i].Contains(val))
                        {
                            sRet += i.ToString();
                            break;
                        }
                    }
                }
                else
                {
                    sRet += val.ToString();
                }
            }

            return sRet;
        }

        /// <summary>
        /// Returns false on any malformed input, and in that case every out value is left empty.
        /// </summary>
        public static bool Decode(string serial,
                                  out string outProductCode,
                                  out string outLicenseType,
                                  out string outYears,
                                  out string outMonths,
                                  out string outDays,
                                  out string outSN)
        {
            outProductCode = outLicenseType = outYears = outMonths = outSN = outDays = string.Empty;



            string[] sSerials = serial.Split(' ');
            // Groups beyond the fifth are ignored, and so is the length of the fifth group.
            if (sSerials.Length < 5 ||
                sSerials[0].Length < 5 ||
                sSerials[1].Length < 5 ||
                sSerials[2].Length < 5 ||
                sSerials[3].Length < 5)
            {
                return false;
            }
            int n1 = 0, n2 = 0, n3 = 0, n4 = 0;
            if (!int.TryParse(sSerials[0], out n1) ||
                !int.TryParse(sSerials[1], out n2) ||
                !int.TryParse(sSerials[2], out n3) ||
                !int.TryParse(sSerials[3], out n4))
            {
                return false;
            }

            // The checksum is the sum of the first four groups, kept to five digits. For example,
            // 10000+20000+30000+40000=100000 gives "100000", whose last five digits "00000" must
            // equal group five exactly.
            var n5 = n1 + n2 + n3 + n4;
            var n5Str = n5.ToString("00000");
            if (n5Str.Substring(n5Str.Length - 5, 5).CompareTo(sSerials[4]) != 0)
            {
                return false;
            }
            // Group one holds two product digits, then one type digit, then the first two serial
            // digits.
            var productCode = sSerials[0].Substring(0, 2);
            var licenseType = sSerials[0].Substring(2, 1);

            var years = string.Empty;
            var months = string.Empty;
            var days = string.Empty;
            var SN = string.Empty;

            SN += sSerials[0].Substring(3, 2);



            int firstOne = 0;
            if (!int.TryParse(sSerials[1].Substring(0, 1), out firstOne))
            {
                return false;
            }

            // The leading digit of each of groups two to four chooses the layout. For "21234"
            // (2<5), years is "12" and SN gets "34". For "61234", years is "34" and SN gets "12".
            if (firstOne < 5)
            {
                years = sSerials[1].Substring(1, 2);
                SN += sSerials[1].Substring(3, 2);
            }
            else
            {
                years = sSerials[1].Substring(3, 2);
                SN += sSerials[1].Substring(1, 2);
            }

            firstOne = 0;
            if (!int.TryParse(sSerials[2].Substring(0, 1), out firstOne))
            {
                return false;
            }
            if (firstOne < 5)
            {
                months = sSerials[2].Substring(1, 2);
                SN += sSerials[2].Substring(3, 2);
            }
            else
            {
                months = sSerials[2].Substring(3, 2);
                SN += sSerials[2].Substring(1, 2);
            }


            firstOne = 0;
            if (!int.TryParse(sSerials[3].Substring(0, 1), out firstOne))
            {
                return false;
            }
            if (firstOne < 5)
            {
                days = sSerials[3].Substring(1, 2);
                SN += sSerials[3].Substring(3, 2);
            }
            else
            {
                days = sSerials[3].Substring(3, 2);
                SN += sSerials[3].Substring(1, 2);
            }



            // The out values are assigned only here, so any earlier return leaves them empty.
            outProductCode = productCode;
            outLicenseType = licenseType;
            outYears = years;
            outMonths = months;
            outDays = days;
            outSN = SN;
            return true;
        }
    }
}
