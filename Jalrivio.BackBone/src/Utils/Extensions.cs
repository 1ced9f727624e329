/*
 * Extension methods that format a TimeSpan and a NameValueCollection as short readable strings.
 */
using System;
using System.Collections.Specialized;
using System.Text;
using Jalrivio.BackBone.Filters;

namespace Jalrivio.BackBone.Utils
{
    public static class Extensions
    {
        /// <summary>
        /// Convert a TimeSpan to a human readable format. Current output include 
        /// days, hours and minutes.
        /// </summary>
        /// <param name="ts">Input TimeSpan.</param>
        /// <returns>Human readable output.</returns>
        public static string HumanReadableTimeSpan(this TimeSpan ts)
        {
            // For example, 1 day 2 h 5 min 30 s gives "1 day, 2 hours, 5 minutes". Seconds are
            // dropped, and a span under one minute or a negative span gives "".
            string result = "";
            bool comma = false;
            TimeSpan rest = new TimeSpan(ts.Ticks);
            if (rest.Days > 0)
            {
                result += rest.Days + " day";
                if (rest.Days > 1) result += "s";
                rest -= new TimeSpan(rest.Days, 0, 0, 0);
                comma = true;
            }
            if (rest.Hours > 0)
            {
                result += (comma ? ", " : "") + rest.Hours + " hour";
                if (rest.Hours > 1) result += "s";
                rest -= new TimeSpan(rest.Hours, 0, 0);
                comma = true;
            }
            if (rest.Minutes > 0)
            {
                result += (comma ? ", " : "") + rest.Minutes + " minute";
                if (rest.Minutes > 1) result += "s";
                rest -= new TimeSpan(0, rest.Minutes, 0);
            }
            return result;
        }

        public static string HumanReadableNameValueCollection(this NameValueCollection nvc)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string key in nvc)
            {
                // For example, a=1 and b=2 give "a = 1;b = 2;". A key with several values shows
                // them joined by commas, as the NameValueCollection indexer returns them.
                sb.Append(key + " = " + nvc[key] + ";");
            }
            return sb.ToString();
        }
    }
}
