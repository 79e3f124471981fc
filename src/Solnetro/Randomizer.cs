/*
 * Static random-number calls backed by one shared Random, which the Singleton base creates on
 * first use.
 */
using System;

namespace Solnetro
{
  public class Randomizer : Singleton<Randomizer>, ISingletonBase
  {
    private Random _random;

    public void Initialize()
    {
      // The seed is the clock's tick count reduced modulo int.MaxValue, so that it fits the int
      // constructor.
      _random = new Random((int)(DateTime.Now.Ticks % int.MaxValue));
    }

    public static int Next()
    {
      return Instance._random.Next();
    }

    public static int Next(int minValue, int maxValue)
    {
      return Instance._random.Next(minValue, maxValue);
    }

    public static int Next(int maxValue)
    {
      return Instance._random.Next(maxValue);
    }

    public static void NextBytes(byte[] buffer)
    {
      Instance._random.NextBytes(buffer);
    }

    public static double NextDouble()
    {
      return Instance._random.NextDouble();
    }
  }
}
