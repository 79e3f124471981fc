/*
 * Checks the German calendar helpers and the holiday rules against fixed dates. The cases cover
 * month names, leap years, refused months and ISO weeks at year boundaries. They also cover the
 * Easter computus, the holidays derived from Easter, and holidays that a year does not have.
 */
using System;
using Xunit;

namespace Solnetro.Tests;

public class CalendarTests
{
    [Fact]
    public void GermanCalendarNamesDaysAndLeapYears()
    {
        Assert.Equal("März", GermanCalendar.GetMonthName(3));
        Assert.Equal("Montag", GermanCalendar.WeekdayNames[0]);
        Assert.Equal(29, GermanCalendar.GetNumberOfDays(2024, 2));
        // 1900 is divisible by 100 but not by 400, so it is no leap year; 2000 is divisible by
        // 400, so it is one.
        Assert.Equal(28, GermanCalendar.GetNumberOfDays(1900, 2));
        Assert.Equal(29, GermanCalendar.GetNumberOfDays(2000, 2));
        Assert.Equal(31, GermanCalendar.GetNumberOfDays(2023, 12));
        Assert.False(GermanCalendar.IsLeapYear(2023));
    }

    [Fact]
    public void MonthOutsideOneToTwelveIsRefused()
    {
        Assert.Throws<ArgumentOutOfRangeException>(() => GermanCalendar.GetMonthName(13));
        Assert.Throws<ArgumentOutOfRangeException>(() => GermanCalendar.GetMonthName(0));
        Assert.Throws<ArgumentOutOfRangeException>(() => GermanCalendar.GetNumberOfDays(2024, 13));
    }

    [Theory]
    [InlineData(2024, 12, 31, 2025, 1)]
    [InlineData(2000, 1, 1, 1999, 52)]
    [InlineData(2026, 12, 13, 2026, 50)]
    public void IsoWeekBelongsToTheRightYear(int year, int month, int day, int weekYear, int week)
    {
        var calendarWeek = GermanCalendar.GetWeekOfYear(new DateTime(year, month, day));

        Assert.Equal(weekYear, calendarWeek.Year);
        Assert.Equal(week, calendarWeek.Week);
    }

    [Fact]
    public void EasterSundayFollowsTheGregorianComputus()
    {
        Assert.Equal(new DateTime(2024, 3, 31), Holidays.EasterSunday(2024));
        // years in which the correction for an epact of 28 or 29 applies
        Assert.Equal(new DateTime(1954, 4, 18), Holidays.EasterSunday(1954));
        Assert.Equal(new DateTime(1981, 4, 19), Holidays.EasterSunday(1981));
    }

    [Fact]
    public void HolidaysOfAYear()
    {
        // Whit Monday is Easter Sunday plus 50 days: 31 March plus 50 gives 20 May 2024; Good
        // Friday is two days before Easter.
        Assert.Equal(new DateTime(2024, 5, 20), Holidays.GetHoliday(2024, HolidayType.Whitmonday).Date);
        Assert.Equal(new DateTime(2024, 3, 29), Holidays.GetHoliday(2024, HolidayType.GoodFriday).Date);

        Assert.True(Holidays.IsHoliday(new DateTime(2024, 12, 25), out var holiday));
        Assert.Equal(HolidayType.ChristmasDay1, holiday.Type);
        Assert.Equal("1. Weihnachtstag", holiday.Name);
        Assert.True(Holidays.IsHoliday(new DateTime(2024, 10, 3)));
        // On a miss the out parameter is set to null.
        Assert.False(Holidays.IsHoliday(new DateTime(2024, 12, 24), out holiday));
        Assert.Null(holiday);
        // Only the date at midnight counts as a match; the same day at noon does not.
        Assert.False(Holidays.IsHoliday(new DateTime(2024, 12, 25, 12, 0, 0)));
    }

    [Fact]
    public void HolidaysThatAreNotThereAreRefused()
    {
        // In 2008 Ascension Day falls on 1 May and keeps the date.
        Assert.True(Holidays.IsHoliday(new DateTime(2008, 5, 1), out var holiday));
        Assert.Equal(HolidayType.AscensionDay, holiday.Type);
        // The test expects 1 May 2008 to be reported as Ascension Day alone, so asking for the
        // other holiday of that date throws.
        Assert.Throws<InvalidOperationException>(() => Holidays.GetHoliday(2008, HolidayType.DayOfWork));

        Assert.Throws<InvalidOperationException>(() => Holidays.GetHoliday(2024, HolidayType.AssumptionDay));
        // Year 999 lies outside the range the holiday rules accept.
        Assert.Throws<ArgumentOutOfRangeException>(() => Holidays.GetHoliday(999, HolidayType.NewYear));
    }
}
