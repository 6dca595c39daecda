/*
 * Maps a chart period letter to a SQLite strftime pattern and lists every period label from the
 * start day to the end, oldest first. Each label is built in C# the same way strftime would write
 * it for that day.
 */
using System;
using System.Collections;
using System.Globalization;

namespace DataProvider
{
    public partial class ChartProvider
    {
        /// <summary>
        /// 期间的时间字符串格式和期间列表
        /// </summary>
        /// <param name="timeType">D:日期，W:星期，M：月份，Y,年份</param>
        /// <param name="timeStart">起始日期</param>
        /// <param name="timeEnd">截至日期</param>
        /// <param name="strF">SQLite strftime 的格式</param>
        /// <param name="arrayPeriod">起始到截至的每个期间，按 strF 写出</param>
        private static void getStrFANDPeriod(string timeType, DateTime timeStart, DateTime timeEnd, out string strF, out ArrayList arrayPeriod)
        {
            // Any other letter throws before the out list is assigned.
            switch (timeType)
            {
                case "D": strF = "%Y-%m-%d"; break;
                case "W": strF = "%Y-%W"; break;
                case "M": strF = "%Y-%m"; break;
                case "Y": strF = "%Y"; break;
                default: throw new ArgumentException("timeType: D, W, M or Y", "timeType");
            }
            arrayPeriod = new ArrayList();
            // Steps one day at a time from the start's midnight. The end is compared as given, so
            // an end day with a time of day is still included. A start after the end gives an
            // empty list.
            for (DateTime day = timeStart.Date; day <= timeEnd; day = day.AddDays(1))
            {
                // strftime 的 %W：一年中的周数，第一个星期一起为第 01 周
                int week = (day.DayOfYear + 6 - ((int)day.DayOfWeek + 6) % 7) / 7;
                // Example: 2026-03-01 is a Sunday and day 60, so the week is (60+6-6)/7 = 8,
                // giving "2026-08". Monday the 2nd, day 61, gives 67/7 = 9.
                string period = strF.Replace("%Y", day.ToString("yyyy", CultureInfo.InvariantCulture))
                    .Replace("%m", day.ToString("MM", CultureInfo.InvariantCulture))
                    .Replace("%d", day.ToString("dd", CultureInfo.InvariantCulture))
                    .Replace("%W", week.ToString("00"));
                // Labels come in ascending order, so comparing with the last entry alone keeps
                // each period once.
                if (arrayPeriod.Count == 0 || !period.Equals(arrayPeriod[arrayPeriod.Count - 1]))
                {
                    arrayPeriod.Add(period);
                }
            }
        }
    }
}
