using System;
using System.Collections.Generic;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Json;

namespace lorrevia.com.UCS.Json
{
    /// <summary>
    /// A calendar: the holidays of one year (POST Owners/{owner}/Calendars/{calendar}).
    /// </summary>
    public class JsonCalendar : JsonBase
    {
        public string CalendarName { get; set; }
        public int Year { get; set; }
        public JsonCalendar_Month[] Months { get; set; }

        /// <summary>
        /// Throws UserException unless the year is in range, every month is 1 to 12 and given at
        /// most once, and every holiday is a day of its month given at most once.
        /// </summary>
        public void Check()
        {
            if (Year < UTCDateTime.MinDateTime.DateTime.Year || Year > UTCDateTime.MaxDateTime.DateTime.Year)
            {
                throw new UserException("Invalid Calendar(Year):" + Year.ToString());
            }
            HashSet<int> months = new HashSet<int>();
            foreach (JsonCalendar_Month month in Months ?? new JsonCalendar_Month[0])
            {
                if (month.Month < 1 || month.Month > 12 || !months.Add(month.Month))
                {
                    throw new UserException("Invalid Calendar(Month):" + month.Month.ToString("00"));
                }
                HashSet<int> days = new HashSet<int>();
                foreach (int day in month.Holidays ?? new int[0])
                {
                    if (day < 1 || day > DateTime.DaysInMonth(Year, month.Month) || !days.Add(day))
                    {
                        throw new UserException("Invalid Calendar(Day):" + month.Month.ToString("00") + "/" + day.ToString("00"));
                    }
                }
            }
        }
    }
}
