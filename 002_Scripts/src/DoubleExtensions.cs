/*
 * Compares two doubles against a fixed absolute tolerance of 1e-15.
 */
using System;

public static class DoubleExtensions
{
    public static bool NearlyEqual(this double d, double value)
    {
        double difference = Math.Abs(d - value);
        return difference < 1e-15;
    }
}
