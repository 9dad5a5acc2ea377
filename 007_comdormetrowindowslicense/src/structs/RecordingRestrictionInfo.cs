/*
 * Holds a recording restriction state whose duration limit is never stored as zero or negative,
 * plus two factories for the unrestricted and restricted cases.
 */
using System;

namespace com.dormetro.windows.license.structs
{
    public class RecordingRestrictionInfo
    {
        /// <summary>
        ///  預設的錄音時長上限（秒）
        /// </summary>
        private const int DEFAULT_LIMIT_SECONDS = 18000;

        public bool IsRestricted { get; set; }

        private int limitSeconds;
        public int LimitSeconds
        {
            get => limitSeconds;
            set
            {
                // Zero or negative input falls back to the 18000-second default, so
                // CreateRestricted(0) still yields 18000 rather than 0.
                if (value <= 0)
                {
                    limitSeconds = DEFAULT_LIMIT_SECONDS;
                }
                else
                {
                    limitSeconds = value;
                }
            }
        }

        public DateTimeOffset? RestrictedUntil { get; set; }

        public static RecordingRestrictionInfo CreateDefault()
        {
            return new RecordingRestrictionInfo
            {
                IsRestricted = false,
                LimitSeconds = DEFAULT_LIMIT_SECONDS,
                RestrictedUntil = null
            };
        }

        /// <summary>
        /// The limit defaults to 3600 seconds, and RestrictedUntil is set ten minutes after the
        /// local time of the call.
        /// </summary>
        public static RecordingRestrictionInfo CreateRestricted(int seconds = 60 * 60)
        {
            return new RecordingRestrictionInfo
            {
                IsRestricted = true,
                LimitSeconds = seconds,
                RestrictedUntil = DateTimeOffset.Now.AddMinutes(10)
            };
        }
    }
}
