using System;

namespace Solnetro
{
    /// <summary>
    /// A german holiday of a year, as <see cref="Holidays"/> provides it.
    /// </summary>
    public class Holiday
    {
        public HolidayType Type { get; }
        public string Name { get; }
        public DateTime Date { get; }

        public Holiday(HolidayType type, string name, DateTime date)
        {
            Type = type;
            Name = name;
            Date = date;
        }
    }
}
