using System;

public static class FloatExtensions
{
    public static bool NearlyEqual(this float f, float value)
    {
        float difference = Math.Abs(f - value);
        float scale = Math.Max(1f, Math.Max(Math.Abs(f), Math.Abs(value)));
        // The tolerance scales with the larger magnitude (absolute below 1) and is inclusive.
        return difference <= scale * 1e-6f;
    }
}
