using System;
using System.Collections.Generic;

namespace Solnetro
{
    /// <summary>
    /// Some utilities for German calendar.
    /// </summary>
    public class GermanCalendar
    {
        /// <summary>
        /// The index is the month number. Index 0 is padding. February holds 28, and
        /// GetNumberOfDays adds the leap day.
        /// </summary>
        private static readonly Int32[] _numberOfDays = {0,31,28,31,30,31,30,31,31,30,31,30,31};

        /// <summary>
        /// The empty first entry lets the month number serve directly as the index.
        /// </summary>
        private static readonly String[] _monthNames = {
                                                           "",
                                                           "Januar",
                                                           "Februar",
                                                           "März",
                                                           "April",
                                                           "Mai",
                                                           "Juni",
                                                           "Juli",
                                                           "August",
                                                           "September",
                                                           "Oktober",
                                                           "November",
                                                           "Dezember"
                                                       };

        /// <summary>
        /// Starts with Monday, ISO order. DayOfWeek starts with Sunday = 0, so index with ((int)dow
        /// + 6) % 7.
        /// </summary>
        private static readonly String[] _weekdayNames =
            {
                "Montag",
                "Dienstag",
                "Mittwoch",
                "Donnerstag",
                "Freitag",
                "Samstag",
                "Sonntag"
            };
        /// <summary>
        /// Der Name des angegebenen Monats. Gültige Werte sind 1 bis 12.
        /// </summary>
        /// <param name="month">
        /// 1 = Januar, 2 = Februar, ... 12 = Dezember
        /// </param>
        /// <returns>
        /// Name des Monats in Langform, z.B. Januar
        /// </returns>
        public static string GetMonthName(int month)
        {
            if (month < 1 || month > 12)
            {
                throw new ArgumentOutOfRangeException("month");
            }
            return _monthNames[month];
        }
        
        /// <summary>
        /// List der Wochentage in Deutscher Sprache.
        /// </summary>
        public static IList<string> WeekdayNames
        {
            // This is the backing array typed as IList. It has a fixed size, so Add and Remove
            // throw NotSupportedException.
            get
            { return _weekdayNames;}
        }

        /// <summary>
        /// Gets the number of days in the specified month and year.
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <returns></returns>
        /// <remarks>Cut and paste from System.Calendar</remarks>
        public static int GetNumberOfDays(int year, int month)
        {
            if (month < 1 || month > 12)
            {
                throw new ArgumentOutOfRangeException("month");
            }
            int num = _numberOfDays[month];
            // 29 days, e.g. February 2000. The year 1900 keeps 28.
            if (month == 2 && GermanCalendar.IsLeapYear(year))
            {
                num++;
            }
            return num;
        }
        
        /// <summary>
        /// Gets the <see cref="CalendarWeek"/> for the specified <see cref="DateTime"/>
        /// object.
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static CalendarWeek GetWeekOfYear(DateTime date)
        {
            // Julian Day Number of the Gregorian date. For 1 Jan 2000: a=1, y=6799, m=10, which
            // gives jd=2451545.
            double a = Math.Floor((14 - date.Month) / 12.0);
            double y = date.Year + 4800 - a;
            double m = date.Month + 12*a - 3;
            double jd = date.Day + Math.Floor((153*m + 2)/5.0) + 365.0*y + Math.Floor(y/4.0) - Math.Floor(y/100.0) + Math.Floor(y/400.0) - 32045.0;
            // ISO 8601 calculation starts here:
            Double d4 = (jd + 31741 - (jd % 7)) % 146097 % 36524 % 1461;
            // Continuing with jd=2451545: d4=1093, L=0, d1=363, so week = 363/7+1 = 52.
            Double L = Math.Floor(d4 / 1460);
            Double d1 = ((d4 - L) % 365) + L;
            int weekNumber = (int) Math.Floor(d1 / 7) + 1;
            int year = date.Year;
            // Week 1 in late December belongs to the next year. For example, 31 Dec 2024 is in
            // week 1 of 2025.
            if (weekNumber == 1 && date.Month == 12)
            {
                year++;
            }
            // Early January can fall in the last week of the previous year. For example, 1 Jan
            // 2000 is in week 52 of 1999.
            if (weekNumber >= 52 && date.Month == 1)
            {
                year--;
            }
            return new CalendarWeek(year, weekNumber);
        }
        
        
        /// <summary>
        /// Determines whether a given year is a leap year or not.
        /// </summary>
        /// <param name="year"></param>
        /// <returns></returns>
        /// <remarks>Cut and paste from System.Calendar
        /// </remarks>
        public static bool IsLeapYear(int year)
        {
            // (year & 3) == 0 tests divisibility by 4. 2000 is a leap year and 1900 is not.
            return year % 400 == 0 || ((year & 3) == 0 && year % 100 != 0);
        }
    }
}
