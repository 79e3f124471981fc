/*
 * Checks converting numbers to Roman numerals and back. It compares additive and subtractive
 * writing and round-trips every number from 1 to 3999. It covers the apostrophus and compact
 * symbols for large values and refuses invalid or empty input.
 */
using System;
using Xunit;

namespace Solnetro.Tests;

public class RomanNumeralTests
{
    [Fact]
    public void NumberToNumeralAndBack()
    {
        // Without options, numerals are purely additive: 900 is DCCCC rather than CM.
        Assert.Equal("MDCCCCLXXXVII", new RomanNumeral(1987).Numeral);
        Assert.Equal("MCMLXXXVII", new RomanNumeral(1987, RomanNumeralOptions.SubtractNotation).Numeral);
        Assert.Equal(1987u, RomanNumeral.Parse("MCMLXXXVII").Value);
        // Parsing ignores letter case.
        Assert.Equal(19u, RomanNumeral.Parse("xix").Value);
        // Equality compares values, so the additive IIII equals 4.
        Assert.True(RomanNumeral.Parse("IIII") == new RomanNumeral(4));
        Assert.Equal(12, Convert.ToInt32(new RomanNumeral(12)));
    }

    [Fact]
    public void SubtractNotationParsesBackForEveryNumberTo3999()
    {
        Assert.Equal("MCMLIV", new RomanNumeral(1954, RomanNumeralOptions.SubtractNotation).Numeral);
        // Subtractive output must parse back to the same number over the whole classic range.
        for (uint n = 1; n <= 3999; n++)
        {
            var numeral = new RomanNumeral(n, RomanNumeralOptions.SubtractNotation).Numeral;
            Assert.True(n == RomanNumeral.Parse(numeral).Value, $"{n} was written {numeral}");
        }
    }

    [Fact]
    public void LargeNumbersUseApostrophusOrCompactSymbols()
    {
        // Without compact symbols, 5000 is written in apostrophus form.
        Assert.Equal("IↃↃ", new RomanNumeral(5000).Numeral);
        Assert.Equal("ↁ", new RomanNumeral(5000, RomanNumeralOptions.AllowCompactApostrophus).Numeral);
        Assert.Equal("ↂↂ", new RomanNumeral(20000, RomanNumeralOptions.AllowCompactApostrophus).Numeral);
        Assert.Equal("CIↃ", new RomanNumeral(1000, RomanNumeralOptions.ApostrophusNotation).Numeral);
        Assert.Equal(18000u, RomanNumeral.Parse("CCIↃↃIↃↃCIↃCIↃCIↃ").Value);
        // A closing parenthesis is accepted in place of the reversed C.
        Assert.Equal(1000u, RomanNumeral.Parse("CI)").Value);
    }

    [Fact]
    public void InvalidNumeralsAreRefused()
    {
        Assert.Throws<ArgumentException>(() => RomanNumeral.Parse("XIQ"));
        // A reversed C on its own is no numeral, and the out value stays null.
        Assert.False(RomanNumeral.TryParse("Ↄ", out var numeral));
        Assert.Null(numeral);
        // Empty text and zero map to each other.
        Assert.Equal(0u, RomanNumeral.Parse("").Value);
        Assert.Equal("", new RomanNumeral(0).Numeral);
    }
}
