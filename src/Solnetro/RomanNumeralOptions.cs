namespace Solnetro;

using System;

/// <summary>
/// Sets the rules for Roman numeral parsing.
/// </summary>
[Flags]
public enum RomanNumeralOptions
{
    /// <summary>
    /// Parse using the simplest algorithm.
    /// </summary>
    None = 0,

    /// <summary>
    /// Enables subtract mode parsing such as IL = 49.
    /// </summary>
    SubtractNotation = 1,

    /// <summary>
    /// Enables a relaxed subtraction mode that allows "IIX", "VV" etc.
    /// </summary>
    AllowDoubleSubtraction = 3,

    /// <summary>
    /// Enables apostrophus mode. For example: $XM$C\M$$ = 8900.
    ///
    /// https://en.wikipedia.org/wiki/Roman_numerals#Large_numbers
    /// </summary>
    ApostrophusNotation = 4,

    /// <summary>
    /// Allows for compact apostrophus mode such as !!XM!!C!!M!! = 8900.
    ///
    /// https://en.wikipedia.org/wiki/Roman_numerals#Large_numbers
    /// </summary>
    AllowCompactApostrophus = 12,

    /// <summary>
    /// Enables multiply mode.  For example, IIX1 = 18.
    /// </summary>
    MultiplyNotation = 16,

    /// <summary>
    /// Removes even clever parsing restrictions established
    /// in this library for apostrophus parsing such as !XM!C!M! = 8900.
    /// </summary>
    SeparateApostrophi = 32,
}
