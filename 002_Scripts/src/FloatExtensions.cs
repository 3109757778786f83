using System;

public static class FloatExtensions
{
    public static bool NearlyEqual(this float f, float value)
    {
        float difference = Math.Abs(f - value);
        // The tolerance is absolute and inclusive.
        return difference <= 1e-15;
    }
}
