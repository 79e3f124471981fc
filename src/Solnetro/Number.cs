using System;

namespace Solnetro
{
  /// <summary>Represents number operations</summary>
  public static class Number
  {
    #region Methods

    /// <summary>Normalizes the specified value in a range.</summary>
    /// <param name="value">The value to normalize.</param>
    /// <param name="min">The range minimum.</param>
    /// <param name="max">The range maximum.</param>
    /// <returns>The normalized value</returns>
    /// <exception cref="ArgumentException">Max may not be lower or equal than min</exception>
    public static int Normalize(int value, int min, int max)
    {
      // Wraps value into [min, max] by whole periods of max - min. Both bounds are inclusive, so
      // value == max is returned unchanged. Example: Normalize(370, 0, 360) = 10 and
      // Normalize(-10, 0, 360) = 350.
      if (max <= min)
        throw new ArgumentException("max may not be lower or equal than min");

      // Each loop pass moves one period, so the number of passes grows with how far value lies
      // outside the range.
      var dist = max - min;
      while (value < min)
        value += dist;
      while (value > max)
        value -= dist;

      return value;
    }

    /// <summary>Normalizes the specified value in a range.</summary>
    /// <param name="value">The value to normalize.</param>
    /// <param name="min">The range minimum.</param>
    /// <param name="max">The range maximum.</param>
    /// <returns>The normalized value</returns>
    /// <exception cref="ArgumentException">Max may not be lower or equal than min</exception>
    public static long Normalize(long value, long min, long max)
    {
      // Same wrapping as the int overload, e.g. Normalize(25L, 10L, 20L) = 15.
      if (max <= min)
        throw new ArgumentException("max may not be lower or equal than min");

      var dist = max - min;
      while (value < min)
        value += dist;
      while (value > max)
        value -= dist;

      return value;
    }

    /// <summary>Normalizes the specified value in a range.</summary>
    /// <param name="value">The value to normalize.</param>
    /// <param name="min">The range minimum.</param>
    /// <param name="max">The range maximum.</param>
    /// <returns>The normalized value</returns>
    /// <exception cref="ArgumentException">Max may not be lower or equal than min</exception>
    public static uint Normalize(uint value, uint min, uint max)
    {
      // Unsigned variant. For example, Normalize(3u, 5u, 10u) adds 5 once and returns 8.
      if (max <= min)
        throw new ArgumentException("max may not be lower or equal than min");

      var dist = max - min;
      while (value < min)
        value += dist;
      while (value > max)
        value -= dist;

      return value;
    }

    /// <summary>Normalizes the specified value in a range.</summary>
    /// <param name="value">The value to normalize.</param>
    /// <param name="min">The range minimum.</param>
    /// <param name="max">The range maximum.</param>
    /// <returns>The normalized value</returns>
    /// <exception cref="ArgumentException">Max may not be lower or equal than min</exception>
    public static ulong Normalize(ulong value, ulong min, ulong max)
    {
      // Example: Normalize(23ul, 5ul, 10ul) steps 23, 18, 13 and returns 8.
      if (max <= min)
        throw new ArgumentException("max may not be lower or equal than min");

      var dist = max - min;
      while (value < min)
        value += dist;
      while (value > max)
        value -= dist;

      return value;
    }

    /// <summary>Normalizes the specified value in a range.</summary>
    /// <param name="value">The value to normalize.</param>
    /// <param name="min">The range minimum.</param>
    /// <param name="max">The range maximum.</param>
    /// <returns>The normalized value</returns>
    /// <exception cref="ArgumentException">Max may not be lower or equal than min</exception>
    public static float Normalize(float value, float min, float max)
    {
      // NaN fails every comparison, so it skips both loops and comes back as NaN. Example:
      // Normalize(7.5f, 0f, 5f) = 2.5f.
      if (max <= min)
        throw new ArgumentException("max may not be lower or equal than min");

      var dist = max - min;
      // Far outside the range one period no longer changes the value, so the remainder first
      // brings it within one period of the range.
      if (value < min)
        value = min + (value - min) % dist;
      while (value < min)
        value += dist;
      if (value > max)
        value = max + (value - max) % dist;
      while (value > max)
        value -= dist;

      return value;
    }

    /// <summary>Normalizes the specified value in a range.</summary>
    /// <param name="value">The value to normalize.</param>
    /// <param name="min">The range minimum.</param>
    /// <param name="max">The range maximum.</param>
    /// <returns>The normalized value</returns>
    /// <exception cref="ArgumentException">Max may not be lower or equal than min</exception>
    public static double Normalize(double value, double min, double max)
    {
      // Example: Normalize(-190.0, -180.0, 180.0) = 170.0. NaN is returned unchanged, as in the
      // float overload.
      if (max <= min)
        throw new ArgumentException("max may not be lower or equal than min");

      var dist = max - min;
      // Far outside the range one period no longer changes the value, so the remainder first
      // brings it within one period of the range.
      if (value < min)
        value = min + (value - min) % dist;
      while (value < min)
        value += dist;
      if (value > max)
        value = max + (value - max) % dist;
      while (value > max)
        value -= dist;

      return value;
    }

    #endregion
  }
}
