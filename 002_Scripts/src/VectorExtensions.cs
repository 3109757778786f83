using UnityEngine;

public static class VectorExtensions
{
  /// <summary>
  /// True when the two points are no further apart than Vector3.kEpsilon.
  /// </summary>
  public static bool NearlyEqual(this Vector3 v1, Vector3 v2)
  {
    float dist = (v1 - v2).magnitude;
    return dist <= Vector3.kEpsilon;
  }
}
