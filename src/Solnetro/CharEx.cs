using System;

namespace Solnetro
{
  public static class CharEx
  {
    /// <summary>Convert a hexadecimal character (0-9, a-f, A-F) to its decimal or nibble equivalent</summary>
    /// <param name="c">The hex character</param>
    /// <returns>nibble value or -1 if c wasn't a hex character</returns>
    public static int ToNibble(this char c)
    {
      // 'a' gives 49 here; folding yields 17, and subtracting 7 gives 10.
      var x = c - '0';
      if (x > 9)
      {
        // fold lower case onto upper case, then subtract 7 so that 'A' follows '9' as hex A
        x &= ~0x20;
        x -= 7;
        // ':' through '@' land on 3 to 9 after the fold and subtraction, so the lower bound
        // rejects them.
        if (x < 10 || x > 15)
          x = -1;
      }
      else if (x < 0)
        x = -1;

      return x;
    }
  }
}
