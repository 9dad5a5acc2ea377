/*
 * Describes subscription state; IsActive only checks that ExpDate is present and never compares it
 * with the current time.
 */
using System;

namespace com.dormetro.windows.license.structs
{
    public class SubscriptionInfo
    {
        public bool IsSubscription { get; set; }
        public DateTime? ExpDate { get; set; }

        public bool IsActive()
        {
            return ExpDate.HasValue;
        }

        public bool IsCanceled()
        {
            // Returns true for a non-renewing subscription that still carries an expiry date.
            return IsSubscription == false && ExpDate.HasValue;
        }

        public static SubscriptionInfo Default { get; } = new SubscriptionInfo
        {
            IsSubscription = false,
            ExpDate = null
        };
    }
}
