/*
 * Holds the fields decoded from one license key, plus the key itself and a start-date string. The
 * constructor sets every string to empty and IsFormalLicense to false, so fields that are never
 * assigned read as empty instead of null. Copy overwrites this instance with another instance's
 * values.
 */
using System;
using Newtonsoft.Json;

namespace com.dormetro.windows.license.utils
{
    public class LicenseInfo
    {
        /// <summary>
        /// These backing fields are only reached through the matching properties below, which add
        /// no checks or conversion.
        /// </summary>
        private bool _isFormalLicense;
        private string _encodeLicense;
        private string _productCode;
        private string _type;
        private string _serialNo;
        private string _years;
        private string _months;
        private string _days;
        private string _startDateString;

        /// <summary>
        /// GetLicenseInfoFromEncodeLicense sets this to true only when it builds a result.
        /// </summary>
        public bool IsFormalLicense
        {
            get
            {
                return _isFormalLicense;
            }

            set
            {
                _isFormalLicense = value;
            }
        }

        /// <summary>
        /// Holds the undecoded key text exactly as it was entered.
        /// </summary>
        public string EncodeLicense
        {
            get
            {
                return _encodeLicense;
            }

            set
            {
                _encodeLicense = value;
            }
        }

        public string ProductCode
        {
            get
            {
                return _productCode;
            }

            set
            {
                _productCode = value;
            }
        }

        /// <summary>
        /// The single type digit from the first group; the decoder accepts only "0" or "1" here.
        /// </summary>
        public string Type
        {
            get
            {
                return _type;
            }

            set
            {
                _type = value;
            }
        }

        /// <summary>
        /// Eight digits collected two at a time from each of the first four groups.
        /// </summary>
        public string SerialNo
        {
            get
            {
                return _serialNo;
            }

            set
            {
                _serialNo = value;
            }
        }

        /// <summary>
        /// Years, Months and Days are each two-digit strings that are kept unparsed, so they can
        /// have leading zeros such as "05".
        /// </summary>
        public string Years
        {
            get
            {
                return _years;
            }

            set
            {
                _years = value;
            }
        }

        public string Months
        {
            get
            {
                return _months;
            }

            set
            {
                _months = value;
            }
        }

        public string Days
        {
            get
            {
                return _days;
            }

            set
            {
                _days = value;
            }
        }

        /// <summary>
        /// GetLicenseInfoFromEncodeLicense leaves this empty, so any value comes from code that
        /// assigns it directly.
        /// </summary>
        public string StartDateString
        {
            get
            {
                return _startDateString;
            }

            set
            {
                _startDateString = value;
            }
        }

        /// <summary>
        /// A null source is ignored and leaves this instance unchanged. Otherwise all nine
        /// properties are overwritten, including empty ones.
        /// </summary>
        public void Copy(LicenseInfo info)
        {
            if(info == null)
            {
                return;
            }

            this.IsFormalLicense = info.IsFormalLicense;
            this.EncodeLicense = info.EncodeLicense;
            this.ProductCode = info.ProductCode;
            this.Type = info.Type;
            this.SerialNo = info.SerialNo;
            this.Years = info.Years;
            this.Months = info.Months;
            this.Days = info.Days;
            this.StartDateString = info.StartDateString;
        }


        /// <summary>
        /// Empty defaults mean callers can compare strings without first checking for null.
        /// </summary>
        public LicenseInfo()
        {
            this.IsFormalLicense = false;
            this.EncodeLicense = "";
            this.ProductCode = "";
            this.Type = "";
            this.SerialNo = "";
            this.Years = "";
            this.Months = "";
            this.Days = "";
            this.StartDateString = "";
        }
    }
}
