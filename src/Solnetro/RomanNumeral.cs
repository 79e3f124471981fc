using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Solnetro
{
  /// <summary>Represents a roman numeral, that can be constructed with
  /// a numeral string or an integer value and offers formatting and calculating methods</summary>
  public class RomanNumeral : IConvertible
  {
    #region Constants

    /// <summary>
    /// Must stay in descending order, because GetMaxRomanValue returns the first entry not above
    /// the value.
    /// </summary>
    private static readonly uint[] _romValues = {1000, 500, 100, 50, 10, 5, 1};
    /// <summary>
    /// BuildFromNumeral maps ')' onto this character before validating.
    /// </summary>
    private static readonly char _apostrophC = 'Ↄ';

    /// <summary>
    /// Entries are used by index: GetHalfNumeral uses [v * 2 + 5] (D, ↁ, ↇ), GetMilleNumeral uses
    /// [n * 2 + 6] (ↀ, ↂ, ↈ), and GetNumeral uses [(v + 3) * 2] (I, X, C).
    /// </summary>
    private static readonly char[] _numerals =
    {
      'I', 'V', 'X', 'L', 'C', 'D',
      'ↀ', 'ↁ', 'ↂ', 'ↇ', 'ↈ'
    };

    /// <summary>
    /// Reads as 500, and each further Ↄ multiplies by ten, so "IↃↃ" is 5000.
    /// </summary>
    private static readonly string _apostrophus500 = $"I{_apostrophC}";
    /// <summary>
    /// Reads as 1000. Adding n more C before and n more Ↄ after multiplies it by 10^n.
    /// </summary>
    private static readonly string _apostrophus1000 = $"CI{_apostrophC}";

    #endregion

    #region Fields

    private readonly RomanNumeralOptions _options;
    private string _numeral;
    private uint _value;

    #endregion

    #region Properties

    public string Numeral => _numeral;

    public uint Value => _value;

    #endregion

    #region Methods

    /// <summary>
    /// Lower-case letters are rejected here, because BuildFromNumeral upper-cases before
    /// validating.
    /// </summary>
    public static bool IsValidChar(char chr)
    {
      foreach (var c in _numerals)
        if (c == chr)
          return true;
      return chr == 'M' || chr == _apostrophC;
    }

    /// <summary>Determines whether a string is a valid roman numeral.</summary>
    /// <param name="numeral">The numeral.</param>
    /// <returns>True if the string is a valid numeral</returns>
    public static bool IsValidNumeral(string numeral)
    {
      foreach (var c in numeral)
        if (!IsValidChar(c))
          return false;

      // parse the numeral; if no format exception is thrown
      // and there are no ciphertext characters in the string,
      // we have a valid roman numeral.
      foreach (var s in
        new NumeralHelper(numeral))
      {
        // A token that starts with Ↄ belongs to no apostrophus and has no value.
        if (s[0] == _apostrophC)
          return false;
      }
      return true;
    }

    public static RomanNumeral Parse(string numeral)
    {
      return new RomanNumeral(numeral);
    }

    /// <summary>
    /// Any exception from the constructor yields false, with obj set to null.
    /// </summary>
    public static bool TryParse(string numeral, out RomanNumeral obj)
    {
      RomanNumeral instance = null;
      var success = false;
      try
      {
        instance = new RomanNumeral(numeral);
        success = true;
      }
      catch
      {
      }
      obj = instance;
      return success;
    }

    /// <summary>
    /// Numerals built from a string keep the default options.
    /// </summary>
    public RomanNumeral(string numeral)
    {
      BuildFromNumeral(numeral);
    }

    public RomanNumeral(uint number)
      : this(number, RomanNumeralOptions.None)
    {
    }

    public RomanNumeral(uint number, RomanNumeralOptions options)
    {
      _value = number;
      _options = options;
      BuildFromNumber();
    }

    /// <summary>Determines whether the specified System.Object is equal to the current System.Object.</summary>
    /// <param name="obj">The object to compare with the current object.</param>
    /// <returns>
    ///   <c>true</c> if the numeral values are equal; otherwise, <c>false</c>.</returns>
    public override bool Equals(object obj)
    {
      // Equality and hashing use only the value, so "IIII" and "IV" (both 4) are equal.
      return obj is RomanNumeral rn && rn._value == _value;
    }

    /// <summary>Serves as a hash function for a particular type.</summary>
    /// <returns>A hash code for the current System.Object.</returns>
    public override int GetHashCode()
    {
      return (int)_value;
    }

    /// <summary>Returns the string representation of the roman numeral</summary>
    /// <returns>The string representation of the roman numeral</returns>
    public override string ToString()
    {
      return _numeral;
    }

    private void BuildFromNumeral(string numeral)
    {
      // Null or empty input gives value 0 and an empty numeral, without an error.
      if (string.IsNullOrEmpty(numeral))
      {
        _numeral = string.Empty;
        _value = 0;
        return;
      }
      // The stored Numeral is this upper-cased form, not the caller's string.
      numeral = numeral.ToUpperInvariant().Replace(')', _apostrophC);

      if (!IsValidNumeral(numeral))
        throw new ArgumentException($"'{numeral}' is not a valid roman numeral.");

      _numeral = numeral;

      // calculate value of the numeral
      var list = new List<int>();
      foreach (var s in
        new NumeralHelper(_numeral))
      {
        var v = (int)GetValue(s);
        list.Add(v);
      }

      // calculate the sum, taking into account
      // that the commonly used subtraction notation
      // may be in use (e.g. IL = 049).
      // We substract a smaller number if it is
      // followed by a higher number.

      var cnt = list.Count;
      // Each token negates the smaller tokens directly before it. For example, "IL" becomes [-1,
      // 50] = 49 and "XIX" becomes [10, -1, 10] = 19.
      for (var i = 1; i < cnt; i++)
        for (var j = i - 1; j >= 0 && list[i] > list[j]; j--)
          list[j] *= -1;

      _value = (uint)list.Sum();
    }

    private void BuildFromNumber()
    {
      // keep a sum of all numerals used and check it before each step
      // to find out whether to use subtraction notation.
      var list = new List<uint>();

      // Zero has no numeral. Returning here also keeps GetMaxRomanValue from being called with 0,
      // where it throws.
      if (_value == 0)
      {
        _numeral = string.Empty;
        return;
      }

      var value = _value;

      // Greedy split into the largest units: 1987 becomes 1000, 500, 100 x4, 50, 10 x3, 5, 1, 1.
      do
      {
        var number = GetMaxRomanValue(value);
        list.Add(number);
        value -= number;
      } while (value > 0);

      // it is not required that the roman numeral use
      // subtractive notation (valid int value depends
      // only on symbols), but why not.
      // in order for this to really work, the greater number needs
      // to come before the smaller number.

      if (_options.HasFlag(RomanNumeralOptions.SubtractNotation))
      {
        // Without SubtractNotation 1987 is written "MDCCCCLXXXVII"; with it, "MCMLXXXVII".
        var listCnt = list.Count;
        var i = 0;
        while (i < listCnt - 1)
        {
          var nextId = -1;
          // we can only use the subtraction notation for a value V1 = 5 * 10^N
          // if the next 4 values all have the value V1 / 5.
          // This means the next values must be of 10 symbols of the same
          // denomination (I, X, C ... or ↀ, ↈ, ... or ↂ, ↊, ...).
          if ((i + 4) < listCnt)
          {
            // determine whether value of i is a power of 10
            // of the value of 500
            var log10 = Math.Log10(list[i] / 500d);
            // A zero fraction means list[i] is 5, 50, 500 and so on. This relies on Log10 of an
            // exact power of ten being an integer.
            var diff = log10 - Math.Truncate(log10);
            if (diff == 0)
            {
              var notation = list[i + 1] * 5 == list[i];
              var next = list[i + 1];
              // check values of next 4 items
              for (var n = i + 2; n < i + 5; n++)
              {
                if (next != list[n])
                {
                  notation = false;
                  break;
                }
              }
              if (notation)
              {
                // Example: 900 as [500, 100, 100, 100, 100] becomes [100, 1000, 0, 0, 0], which is
                // written "CM".
                var higher = list[i] + 5 * list[i + 1];

                list[i] = list[i + 1];
                list[i + 1] = higher;
                for (var n = i + 2; n < i + 5; n++)
                  list[n] = 0;

                // skip the next 4 items
                nextId = i + 5;
              }
            }
          }

          // Moves past the rewritten run before the four-of-a-kind check below.
          if (nextId != -1)
            i = nextId;

          // we can only use the subtraction notation for a value V1
          // if the next 4 values have the same value V1 * 10^N for N >= 0.
          // This means the next values must be of 9 symbols of the same
          // denomination (I, X, C ... or ↀ, ↈ, ... or ↂ, ↊, ...).
          if ((i + 3) < listCnt)
          {
            var notation = true;
            var value0 = list[i];
            for (var i1 = i + 1; i1 < i + 4; i1++)
            {
              if (value0 != list[i1])
              {
                notation = false;
                break;
              }
            }
            if (notation)
            {
              // Example: 4 as [1, 1, 1, 1] becomes [1, 5, 0, 0], which is written "IV".
              list[i + 1] = 5 * list[i];
              for (var n = i + 2; n < i + 4; n++)
                list[n] = 0;

              // skip the next 3 items
              nextId = i + 4;
            }
          }

          // i advances by one only when neither rewrite applied.
          if (nextId == -1)
            i++;
          else
            i = nextId;
        }
      }

      var result = new StringBuilder();
      // Zero entries are placeholders left by the rewrites and produce no text.
      foreach (var cur in list)
        if (cur != 0)
          result.Append(GetNumeral(cur));

      _numeral = result.ToString();
    }

    /// <summary>Returns the rom string for a half value</summary>
    /// <param name="v">The desired value</param>
    /// <returns>A rom numeral for half value</returns>
    private string GetHalfNumeral(int v)
    {
      var result = new StringBuilder();

      // v is the exponent in 500 * 10^v, so -2 gives V, -1 gives L and 0 gives D.
      switch (v)
      {
        case -2:
          return "V";
        case -1:
          return "L";
        default:
          // 5 * 10^v, but symbols I, X, C in v9 are not supported
          if (v < 3)
          {
            // For v of 1 and 2, the single symbols ↁ and ↇ are used only with
            // AllowCompactApostrophus, while v of 0 always gives D.
            if (v == 0 || _options.HasFlag(RomanNumeralOptions.AllowCompactApostrophus))
            {
              result.Append(_numerals[v * 2 + 5]);
              break;
            }
          }
          // Apostrophus form: for example, v = 1 gives "IↃↃ" (5000).
          result.Append(_apostrophus500);
          result.Append(_apostrophC, v);

          // The space follows only the apostrophus form, never a single symbol.
          if (_options.HasFlag(RomanNumeralOptions.SeparateApostrophi))
            result.Append(' ');
          break;
      }
      return result.ToString();
    }

    /// <summary>Returns the rom string for a mille (roman thousand) value</summary>
    /// <param name="n">The nth multiple of 10</param>
    /// <param name="count">Number of Apostrophi to use if condition of the following is true
    /// <example>v < 3 && CompactLastPhi</example></param>
    /// <returns>A rom numeral for a mille value</returns>
    /// <exception cref="System.Exception">M is not a valid numeral.</exception>
    private string GetMilleNumeral(int n, int count)
    {
      // Represents count * 1000 * 10^n.
      var result = new StringBuilder();
      // 1000 * 10^n, but symbols I, X, C in n10 are not supported

      if (n < 3 && _options.HasFlag(RomanNumeralOptions.AllowCompactApostrophus))
      {
        // For n of 0, 1 and 2, the symbols ↀ, ↂ and ↈ are repeated count times.
        result.Append(_numerals[n * 2 + 6], count);

        if (_options.HasFlag(RomanNumeralOptions.SeparateApostrophi))
          result.Append(' ');
      }
      else
      {
        // For example, n = 1 gives "CCIↃↃ" (10000). For n == 0 without ApostrophusNotation, M is
        // repeated count times.
        if (n > 0 || _options.HasFlag(RomanNumeralOptions.ApostrophusNotation))
        {
          // 1000 * 10^n is equal to C_(v+1) I Ↄ^(v+2)
          if (n > 0)
            result.Append('C', n);

          result.Append(_apostrophus1000);

          if (n > 0)
            result.Append(_apostrophC, n);

          if (_options.HasFlag(RomanNumeralOptions.SeparateApostrophi))
            result.Append(' ');
        }
        else // n == 0
          result.Append('M', count);
      }
      return result.ToString();
    }

    private static uint GetMaxRomanValue(uint value)
    {
      // From 5000 up, returns the largest 10^k or 5 * 10^k not above value. For example, 73000
      // gives 50000 and 23000 gives 10000.
      if (value >= 5000)
      {
        var log10 = Math.Log10(value);
        var div = (uint)Math.Exp(Math.Log(10) * Math.Floor(log10));

        var half = div * 5;
        if (value < half)
          return div;

        return half;
      }

      // Below 5000 the table tops out at 1000, so 4000 splits into four 1000s.
      foreach (var v in _romValues)
        if (value >= v)
          return v;

      // Reached only for 0, which BuildFromNumber never passes.
      throw new InvalidCastException("GetNumeral: internal error");
    }

    /// <summary>Returns the appropriate roman numeral for this value</summary>
    /// <returns>a rom numeral</returns>
    private string GetNumeral(uint value)
    {
      // fractions of 10 and 100 values < 500 are not supported as symbols (i.e. Ↄ that represents 100, I_100, C_100, ...)
      // handle values 5, 50, 500, 5.0000, 5000000000000000, ...
      // 5 times 10^v == 5*10^v
      var log10 = Math.Log10(value / 500d);
      var diff = log10 - Math.Truncate(log10);

      int v;

      // 5, 50, 500 and 5000 give v = -2, -1, 0 and 1.
      if (diff == 0)
      {
        v = (int)Math.Floor(log10);

        return GetHalfNumeral(v);
      }
      // handle all positive decimal integer values
      // log10(x) == v, if 10^v > x:
      // (e.g. Log10(9) == 0; Log10(99) == 1 ...)
      // power value v of 10
      log10 = Math.Log10(value / 1000d);
      // Other values are taken as powers of ten, so 1000 gives v = 0 and 100 gives v = -1.
      v = (int)Math.Floor(log10);

      // For example, 20000 gives n = 1 with count = 2.
      if (v >= 0)
        return GetMilleNumeral(v, (int)(value / Math.Pow(10, v + 3)));

      // handle fractions of hundreds < 500 and tens as false notation
      return new string(_numerals[(v + 3) * 2], 1);
    }

    /// <summary>
    /// Tokens come from NumeralHelper, and M and ↀ both mean 1000.
    /// </summary>
    private static uint GetValue(string token)
    {
      switch (token)
      {
        case "V":
          return 5;
        case "X":
          return 10;
        case "L":
          return 50;
        case "D":
          return 500;
        case "M":
        case "ↀ":
          return 1000;
        case "ↁ":
          return 5000;
        case "ↂ":
          return 10000;
        case "ↇ":
          return 50000;
        case "ↈ":
          return 100000;

        default: // I, C or IↃ
          if (token.StartsWith("I"))
          {
            if (token.Length == 1)
              return 1;

            uint n = 500;
            for (var i = 2; i < token.Length && token[i] == _apostrophC; i++)
              n *= 10;
            return n;
          }
          if (token.StartsWith("C"))
          {
            if (token.Length == 1)
              return 100;
            // Each leading C multiplies by ten, so "CIↃ" is 1000 and "CCIↃↃ" is 10000.
            uint n = 100;
            for (var i = 0; i < token.Length && token[i] == 'C'; i++)
              n *= 10;
            return n;
          }
          // Any other token throws here; a lone Ↄ is already refused by IsValidNumeral.
          throw new Exception("GetValue: internal error.");
      }
    }

    /// <summary>Returns the <see cref="T:System.TypeCode" /> for value type <see cref="T:System.RomanNumeral" />.</summary>
    /// <returns>The enumerated constant, <see langword="TypeCode.Object" />.</returns>
    public TypeCode GetTypeCode()
    {
      return TypeCode.Object;
    }

    /// <summary>This conversion is not supported. No value of type <see cref="T:System.Boolean" /> is returned under any circumstances.</summary>
    /// <param name="provider">An object that supplies culture-specific formatting information. This parameter is ignored.</param>
    /// <returns>This conversion is not supported. No value is returned.</returns>
    /// <exception cref="T:System.InvalidCastException">This conversion is not supported.</exception>
    public bool ToBoolean(IFormatProvider provider)
    {
      throw new InvalidCastException("Can not cast from roman numeral to boolean.");
    }

    /// <summary>Converts the value of this instance to an equivalent Unicode character, using the specified culture-specific formatting information.</summary>
    /// <param name="provider">An object that supplies culture-specific formatting information. This parameter is ignored.</param>
    /// <returns>The equivalent of the value of this instance, as a Unicode character.</returns>
    public char ToChar(IFormatProvider provider)
    {
      // Convert throws OverflowException when the value exceeds the target type, for example above
      // 65535 here or above 255 in ToByte.
      return Convert.ToChar(_value);
    }

    /// <summary>Converts the value of this instance to an equivalent 8-bit signed integer, using the specified culture-specific formatting information.</summary>
    /// <param name="provider">An object that supplies culture-specific formatting information. This parameter is ignored.</param>
    /// <returns>The equivalent of the value of the current object, as an 8-bit signed integer.</returns>
    public sbyte ToSByte(IFormatProvider provider)
    {
      return Convert.ToSByte(_value);
    }

    /// <summary>Converts the value of this instance to an equivalent 8-bit unsigned integer, using the specified culture-specific formatting information.</summary>
    /// <param name="provider">An object that supplies culture-specific formatting information. This parameter is ignored.</param>
    /// <returns>The equivalent of the value of this instance, as an 8-bit unsigned integer.</returns>
    public byte ToByte(IFormatProvider provider)
    {
      return Convert.ToByte(_value);
    }

    /// <summary>Converts the value of this instance to an equivalent 16-bit signed integer, using the specified culture-specific formatting information.</summary>
    /// <param name="provider">An object that supplies culture-specific formatting information. This parameter is ignored.</param>
    /// <returns>The equivalent of the value of this instance, as a 16-bit signed integer.</returns>
    public short ToInt16(IFormatProvider provider)
    {
      return Convert.ToInt16(_value);
    }

    /// <summary>Converts the value of this instance to an equivalent 16-bit unsigned integer, using the specified culture-specific formatting information.</summary>
    /// <param name="provider">An object that supplies culture-specific formatting information. This parameter is ignored.</param>
    /// <returns>The equivalent of the value of the current object, as a 16-bit unsigned integer.</returns>
    public ushort ToUInt16(IFormatProvider provider)
    {
      return Convert.ToUInt16(_value);
    }

    /// <summary>Converts the value of this instance to an equivalent 32-bit signed integer, using the specified culture-specific formatting information.</summary>
    /// <param name="provider">An object that supplies culture-specific formatting information. This parameter is ignored.</param>
    /// <returns>The equivalent of the value of this instance, as a 32-bit signed integer.</returns>
    public int ToInt32(IFormatProvider provider)
    {
      return Convert.ToInt32(_value);
    }

    /// <summary>Converts the value of this instance to an equivalent 32-bit unsigned integer, using the specified culture-specific formatting information.</summary>
    /// <param name="provider">An object that supplies culture-specific formatting information. This parameter is ignored.</param>
    /// <returns>The equivalent of the value of the current object, as a 32-bit unsigned integer.</returns>
    public uint ToUInt32(IFormatProvider provider)
    {
      return _value;
    }

    /// <summary>Converts the value of this instance to an equivalent 64-bit signed integer, using the specified culture-specific formatting information.</summary>
    /// <param name="provider">An object that supplies culture-specific formatting information. This parameter is ignored.</param>
    /// <returns>The equivalent of the value of this instance, as a 64-bit signed integer.</returns>
    public long ToInt64(IFormatProvider provider)
    {
      return Convert.ToInt64(_value);
    }

    /// <summary>Converts the value of this instance to an equivalent 64-bit unsigned integer, using the specified culture-specific formatting information.</summary>
    /// <param name="provider">An object that supplies culture-specific formatting information. This parameter is ignored.</param>
    /// <returns>The equivalent of the value of the current object, as a 64-bit unsigned integer.</returns>
    public ulong ToUInt64(IFormatProvider provider)
    {
      return Convert.ToUInt64(_value);
    }

    /// <summary>Converts the value of this instance to an equivalent single-precision floating-point number, using the specified culture-specific formatting information.</summary>
    /// <param name="provider">An object that supplies culture-specific formatting information. This parameter is ignored.</param>
    /// <returns>The equivalent of the value of this instance, as a single-precision floating-point number.</returns>
    public float ToSingle(IFormatProvider provider)
    {
      return Convert.ToSingle(_value);
    }

    /// <summary>Converts the value of this instance to an equivalent double-precision floating-point number, using the specified culture-specific formatting information.</summary>
    /// <param name="provider">An object that supplies culture-specific formatting information. This parameter is ignored.</param>
    /// <returns>The equivalent of the value of this instance, as a double-precision floating-point number.</returns>
    public double ToDouble(IFormatProvider provider)
    {
      return Convert.ToDouble(_value);
    }

    /// <summary>Converts the value of this instance to an equivalent <see cref="T:System.Decimal" /> number using the specified culture-specific formatting information.</summary>
    /// <param name="provider">An object that supplies culture-specific formatting information. This parameter is ignored.</param>
    /// <returns>The equivalent of the value of this instance, as a <see cref="T:System.Decimal" /> number.</returns>
    public decimal ToDecimal(IFormatProvider provider)
    {
      return Convert.ToDecimal(_value);
    }

    /// <summary>This conversion is not supported. No value of type <see cref="T:System.DateTime" /> is returned under any circumstances.</summary>
    /// <param name="provider">An object that supplies culture-specific formatting information. This parameter is ignored.</param>
    /// <returns>This conversion is not supported. No value is returned.</returns>
    /// <exception cref="T:System.InvalidCastException">This conversion is not supported.</exception>
    public DateTime ToDateTime(IFormatProvider provider)
    {
      throw new InvalidCastException("Can not cast from roman numeral to DataTime");
    }

    /// <summary>Converts the value of this instance to an equivalent <see cref="T:System.String" /> using the specified culture-specific format information.</summary>
    /// <param name="provider">An object that supplies culture-specific formatting information. This parameter is ignored.</param>
    /// <returns>The <see cref="T:System.String" /> representation of the value of this instance.</returns>
    public string ToString(IFormatProvider provider)
    {
      return _numeral;
    }

    /// <summary>
    /// Converts the value of this instance to an <see cref="T:System.Object" /> of the specified <see cref="T:System.Type" /> that has an equivalent value, using the specified culture-specific formatting information.
    /// </summary>
    /// <returns>An <see cref="T:System.Object" /> instance of type <paramref name="conversionType" /> whose value is equivalent to the value of this instance.</returns>
    /// <param name="conversionType">The <see cref="T:System.Type" /> to which the value of this instance is converted. </param>
    /// <param name="provider">An object that supplies culture-specific formatting information. This parameter is ignored. </param>
    /// <exception cref="T:System.InvalidCastException">This conversion is not supported. </exception>
    /// <exception cref="T:System.ArgumentException">
    /// <paramref name="conversionType" /> is <see langword="null" />. </exception>
    /// <exception cref="T:System.FormatException">
    /// <paramref name="value" /> is not in a format recognized by <paramref name="conversionType" />. </exception>
    /// <exception cref="T:System.OverflowException">
    /// <paramref name="value" /> represents a number that is out of the range of <paramref name="conversionType" />.</exception>
    public object ToType(Type conversionType, IFormatProvider provider)
    {
      // Converts the numeric value, not the numeral text, so a string target yields decimal
      // digits.
      return Convert.ChangeType(_value, conversionType);
    }

    public static bool operator ==(RomanNumeral r1, RomanNumeral r2)
    {
      // Two nulls are equal, while a single null is unequal.
      if (r1 is null || r2 is null)
        return r1 is null && r2 is null;
      return r1._value == r2._value;
    }

    public static bool operator !=(RomanNumeral r1, RomanNumeral r2)
    {
      return !(r1 == r2);
    }

    #endregion

    /// <summary>Helper class for IEnumerable interaction</summary>
    private class NumeralHelper : IEnumerable<string>, IEnumerator<string>
    {
      private readonly string _numeral;
      private int _position;

      public string Current { get; private set; }

      object IEnumerator.Current => Current;

      public NumeralHelper(string numeral)
      {
        _numeral = numeral;
      }

      public void Dispose()
      {
        GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Returns itself and is never rewound, so each instance can be enumerated once; every
      /// foreach here creates a new one.
      /// </summary>
      public IEnumerator<string> GetEnumerator()
      {
        return this;
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return this;
      }

      public bool MoveNext()
      {
        // Each MoveNext consumes at least one character, so enumeration always ends.
        if (_position >= _numeral.Length)
          return false;
        Current = GetNextToken();
        return true;
      }

      public void Reset()
      {
        _position = 0;
      }

      /// <summary>Reads the next token of the numeral</summary>
      /// <returns>the next token</returns>
      private string GetNextToken()
      {
        var nLen = _numeral.Length;
        var start = _position;
        var len = 1;

        switch (_numeral[start])
        {
          case 'I':
            if ((start + 1) < nLen && _numeral[start + 1] == _apostrophC)
            {
              var end = start + 2;
              while (end < nLen && _numeral[end] == _apostrophC)
                end++;

              len = end - _position;
            }

            break;
          case 'C':
            if ((start + 1) < nLen)
            {
              var end = start + 1;
              while (end < nLen && _numeral[end] == 'C')
                end++;

              // This requires at least one character after the I.
              if ((end < nLen - 1) && _numeral[end] == 'I')
              {
                var numApostrophs = end - _position;
                end++;
                while (numApostrophs >= 0 && end < nLen && _numeral[end] == _apostrophC)
                {
                  end++;
                  numApostrophs--;
                }

                // With too few or too many Ↄ, len stays 1 and the first C stands alone.
                if (numApostrophs == 0)
                  len = end - _position;
              }
            }

            break;
        }

        _position += len;
        return _numeral.Substring(start, len);
      }
    }
  }
}
