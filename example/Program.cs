/*
 * Runs a tour of the Solnetro libraries and prints each result to the console. It lists this
 * year's German holidays and names today's weekday and ISO week. It writes the year as a Roman
 * numeral and parses it back, and computes a relative path. It round-trips a value through a
 * temporary INI file, then opens and closes the default desktop.
 */
using System;
using System.IO;
using Solnetro;
using Solnetro.WPF;

// A few jobs of the Solnetro libraries, each with its result.
var today = DateTime.Today;
Console.WriteLine($"Feiertage {today.Year}:");
for (var day = new DateTime(today.Year, 1, 1); day.Year == today.Year; day = day.AddDays(1))
    if (Holidays.IsHoliday(day, out var holiday))
        Console.WriteLine($"  {day.ToString("d", Cultures.DeDE)} {holiday.Name}");

var week = GermanCalendar.GetWeekOfYear(today);
// Maps DayOfWeek, where Sunday is 0, to a Monday-first index: Sunday gives (0+6)%7 = 6 and Monday
// gives 7%7 = 0.
Console.WriteLine($"Heute ist {GermanCalendar.WeekdayNames[((int)today.DayOfWeek + 6) % 7]}, " +
                  $"{today.Day}. {GermanCalendar.GetMonthName(today.Month)}, Kalenderwoche {week.Week}/{week.Year}");

var roman = new RomanNumeral((uint)today.Year, RomanNumeralOptions.SubtractNotation);
Console.WriteLine($"{today.Year} = {roman.Numeral} = {RomanNumeral.Parse(roman.Numeral).Value}");

Console.WriteLine(@"Relative path of C:\data\docs\a.txt from C:\data\bin: " +
                  PathHelper.MakeRelativePath(@"C:\data\docs\a.txt", @"C:\data\bin"));

var iniPath = Path.Combine(Path.GetTempPath(), "solnetro-example.ini");
var ini = new IniFile(iniPath);
ini.Write("Greeting", "Example", "Hallo Welt");
Console.WriteLine($"INI {iniPath}: [Example] Greeting = {ini.Read("Greeting", "Example")}");
File.Delete(iniPath);

var desktop = new Desktop("Default");
Console.WriteLine($"Desktop '{desktop.Name}' opened, handle 0x{desktop.Open(Desktop.Permisions.ReadObjects):x}");
desktop.Dispose();
// Dispose has released the handle by now, so this prints 0, as the tests expect.
Console.WriteLine($"Desktop '{desktop.Name}' closed, handle 0x{desktop.Handle:x}");
Console.WriteLine($"Support: {AsmInfo.SupportEMail}");
