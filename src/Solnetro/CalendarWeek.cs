namespace Solnetro
{
    /// <summary>
    /// An ISO 8601 week of a year, as <see cref="GermanCalendar.GetWeekOfYear"/> returns it.
    /// </summary>
    public class CalendarWeek
    {
        public int Year { get; }
        public int Week { get; }

        public CalendarWeek(int year, int week)
        {
            Year = year;
            Week = week;
        }
    }
}
