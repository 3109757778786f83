using UnityEngine;

public static class VectorExtensions
{
  /// <summary>
  /// Compares magnitudes only, so opposite vectors of equal length count as equal.
  /// </summary>
  public static bool NearlyEqual(this Vector3 v1, Vector3 v2)
  {
    float dist = Mathf.Abs(v1.magnitude - v2.magnitude);
    return dist <= float.Epsilon;
  }
}
