/*
 * Computes German nationwide public holidays for a year and caches them per year as a dictionary
 * from date to Holiday. The static constructor fills the current year; GetHoliday and both
 * IsHoliday overloads compute any other year on first request through CalcHolidays, so later
 * lookups for that year are dictionary hits. Movable feasts are day offsets from EasterSunday.
 */
using System;
using System.Collections.Generic;

namespace Solnetro
{
    /// <summary>
    /// Provides german holidays.
    /// </summary>
    public static class Holidays
    {
        /// <summary>
        /// Outer key is the year, inner key the holiday date at midnight; a year's entry is added
        /// once and never removed.
        /// </summary>
        private static readonly Dictionary<int, Dictionary<DateTime, Holiday>> _holidays;

        static Holidays ()
        {
            _holidays = new Dictionary<int, Dictionary<DateTime, Holiday>> (4);
            CalcHolidays (DateTime.Now.Year);
        }

        /// <summary>
        /// Gets the easter sunday for a given year.
        /// </summary>
        /// <param name="year"></param>
        /// <returns></returns>
        /// <remarks>
        /// The algorithm I use here comes from http://aa.usno.navy.mil/faq/docs/easter.html.
        /// Note: This system is valid since 1583!
        /// </remarks>
        public static DateTime EasterSunday (int year)
        {
            int c;
            int i;
            int j;
            int p;

            // Integer arithmetic throughout; x - 30*(x/30) and x - 7*(x/7) are remainders. Traced
            // for 2000: n = 5, c = 20, i = 0, p = 119 then 29 then 28, j = 2515 then 2, k = 26,
            // month = 4, day = 23, giving April 23.
            int n = year % 19;

            c = year / 100;
            i = ((c - 17)/25);
            p = c - (c/4) - ((c - i)/3) + 19*n + 15;
            p = p - 30*(p/30);
            p = p - ((p/28)*(1 - (p/28)*(29/(p + 1))*((21 - n)/11)));
            j = year + (year/4) + p + 2 - c + (c/4);
            j = j - 7*(j/7);
            int k = p - j;
            // k + 40 reaches 44 only for k of 4 or more, so month is 3 or 4; day subtracts 31 when
            // month is 4, turning March 32 and later into April dates.
            int month = (3 + ((k + 40)/44));
            int day = k + 28 - 31*(month/4);
            return new DateTime (year, month, day);
        }

        public static Holiday GetHoliday (int year, HolidayType type)
        {
            if (year < 1000)
            {
                throw new ArgumentOutOfRangeException ("year");
            }
            if (!_holidays.ContainsKey (year))
            {
                CalcHolidays (year);
            }
            // Linear scan of the year's entries; if no entry has the requested type,
            // InvalidOperationException is thrown, which happens for DayOfWork in a year where May
            // 1 was left out below.
            foreach (KeyValuePair<DateTime, Holiday> keyValuePair in _holidays [year])
            {
                if (keyValuePair.Value.Type == type)
                {
                    return keyValuePair.Value;
                }
            }
            throw new InvalidOperationException();
        }

        public static bool IsHoliday(DateTime dt)
        {
            int year = dt.Year;
            if (!_holidays.ContainsKey(year))
            {
                CalcHolidays(year);
            }
            // DateTime equality compares ticks, so a value with a time of day never matches; only
            // a date at midnight finds its holiday.
            return _holidays[year].ContainsKey(dt);
        }

        public static bool IsHoliday(DateTime dt, out Holiday holiday)
        {
            int year = dt.Year;
            if (!_holidays.ContainsKey(year))
            {
                CalcHolidays(year);
            }
            if (_holidays[year].ContainsKey(dt))
            {
                holiday = _holidays[year][dt];
                return true;
            }
            holiday = null;
            return false;
        }

        private static void CalcHolidays (int year)
        {
            Dictionary<DateTime, Holiday> holidays = new Dictionary<DateTime, Holiday> (18);
            // no movement:
            DateTime newYear = new DateTime(year, 1,1);
            holidays.Add(newYear, new Holiday(HolidayType.NewYear, "Neujahr", newYear));
            DateTime germanUnion = new DateTime(year, 10, 3);
            holidays.Add(germanUnion, new Holiday(HolidayType.DayOfGermanUnion, "Tag der Deutschen Einheit", germanUnion));

            DateTime christmas1 = new DateTime(year, 12, 25);
            holidays.Add(christmas1, new Holiday(HolidayType.ChristmasDay1, "1. Weihnachtstag", christmas1));
            DateTime christmas2 = new DateTime(year, 12, 26);
            holidays.Add(christmas2, new Holiday(HolidayType.ChristmasDay2, "2. Weihnachtstag", christmas2));
            // easter sunday
            DateTime easter = EasterSunday(year);
            DateTime goodFriday = easter.AddDays(-2);
            holidays.Add(goodFriday, new Holiday(HolidayType.GoodFriday, "Karfreitag", goodFriday));
            holidays.Add(easter, new Holiday(HolidayType.EasterSunday, "Ostersonntag", easter));
            DateTime easterMonday = easter.AddDays(1);
            holidays.Add(easterMonday, new Holiday(HolidayType.EasterMonday, "Ostermontag", easterMonday));
            DateTime ascensionDay = easter.AddDays(39);
            holidays.Add(ascensionDay, new Holiday(HolidayType.AscensionDay, "Christi Himmelfahrt", ascensionDay));
            DateTime whitsunday = easter.AddDays(49);
            holidays.Add(whitsunday, new Holiday(HolidayType.Whitsunday, "Pfingstsonntag", whitsunday));
            DateTime whitmonday = easter.AddDays(50);
            holidays.Add(whitmonday, new Holiday(HolidayType.Whitmonday, "Pfingstmontag", whitmonday));

            DateTime workDay = new DateTime(year, 5, 1);
            // Ascension Day (Easter plus 39 days) can fall on May 1, and Dictionary.Add would
            // throw on the duplicate date, so Tag der Arbeit is then not stored.
            if (!holidays.ContainsKey(workDay))
            {
                holidays.Add(workDay, new Holiday (HolidayType.DayOfWork, "Tag der Arbeit", workDay));
            }
            _holidays.Add (year, holidays);
        }
    }
}
