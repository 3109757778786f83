// Stand-in for the engine's Quaternion: done for real. Euler angles are degrees applied Z, then X,
// then Y (Euler(x, y, z) = AngleAxis(y, up) * AngleAxis(x, right) * AngleAxis(z, forward)); q * v
// rotates v; eulerAngles reads them back in 0..360.
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Quaternion
    {
        private const float kEpsilon = 1e-6f;

        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0f, 0f, 0f, 1f); }
        }

        /// <summary>
        /// The rotation as Euler angles in degrees, each in 0..360 (as in the engine, an angle a hair
        /// below 0 comes back as a tiny negative number, not as 359.99...).
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                // Rotation matrix of the normalised quaternion, R = Ry * Rx * Rz; read the angles
                // back from it.
                double qx = x, qy = y, qz = z, qw = w;
                var n = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
                if (n < 1e-12)
                {
                    return Vector3.zero;
                }

                qx /= n;
                qy /= n;
                qz /= n;
                qw /= n;
                var m00 = 1 - 2 * (qy * qy + qz * qz);
                var m02 = 2 * (qx * qz + qw * qy);
                var m10 = 2 * (qx * qy + qw * qz);
                var m11 = 1 - 2 * (qx * qx + qz * qz);
                var m12 = 2 * (qy * qz - qw * qx);
                var m20 = 2 * (qx * qz - qw * qy);
                var m22 = 1 - 2 * (qx * qx + qy * qy);

                double ex, ey, ez;
                var sinX = -m12;
                if (sinX >= 0.999999)
                {
                    ex = Math.PI / 2;
                    ey = Math.Atan2(-m20, m00);
                    ez = 0;
                }
                else if (sinX <= -0.999999)
                {
                    ex = -Math.PI / 2;
                    ey = Math.Atan2(-m20, m00);
                    ez = 0;
                }
                else
                {
                    ex = Math.Asin(sinX);
                    ey = Math.Atan2(m02, m22);
                    ez = Math.Atan2(m10, m11);
                }

                return new Vector3(MakePositive(ex), MakePositive(ey), MakePositive(ez));
            }
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            return AxisRotation(y, 1) * AxisRotation(x, 0) * AxisRotation(z, 2);
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            var mag = axis.magnitude;
            if (mag < 1e-6f)
            {
                return identity;
            }

            var half = angle * Mathf.Deg2Rad * 0.5;
            var s = Math.Sin(half) / mag;
            return new Quaternion((float)(axis.x * s), (float)(axis.y * s), (float)(axis.z * s), (float)Math.Cos(half));
        }

        /// <summary>The conjugate, as in the engine (the inverse for the unit quaternions rotations are).</summary>
        public static Quaternion Inverse(Quaternion rotation)
        {
            return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            return LookRotation(forward, Vector3.up);
        }

        /// <summary>
        /// Rotation whose forward (z) axis points along forward and whose up (y) axis lies in the
        /// plane of forward and upwards. A zero forward gives identity; an up parallel to forward
        /// falls back to the shortest rotation from Vector3.forward.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            var zAxis = forward.normalized;
            if (zAxis.sqrMagnitude < 1e-10f)
            {
                return identity;
            }

            var xAxis = Vector3.Cross(upwards, zAxis);
            var xMag = xAxis.magnitude;
            if (xMag < 1e-5f)
            {
                return FromToRotation(Vector3.forward, zAxis);
            }

            xAxis /= xMag;
            var yAxis = Vector3.Cross(zAxis, xAxis);
            return FromAxes(xAxis, yAxis, zAxis);
        }

        /// <summary>The shortest rotation that turns fromDirection onto toDirection.</summary>
        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            var from = fromDirection.normalized;
            var to = toDirection.normalized;
            if (from.sqrMagnitude < 1e-10f || to.sqrMagnitude < 1e-10f)
            {
                return identity;
            }

            var dot = (double)Vector3.Dot(from, to);
            if (dot > 1 - 1e-6)
            {
                return identity;
            }

            if (dot < -1 + 1e-6)
            {
                // Opposite directions: half a turn about from x e, where e is the basis axis along
                // from's smallest component (the engine's choice).
                Vector3 e;
                if (Math.Abs(from.x) < Math.Abs(from.y))
                {
                    e = Math.Abs(from.x) < Math.Abs(from.z) ? Vector3.right : Vector3.forward;
                }
                else
                {
                    e = Math.Abs(from.y) < Math.Abs(from.z) ? Vector3.up : Vector3.forward;
                }

                var axis = Vector3.Cross(e, from).normalized;
                return new Quaternion(axis.x, axis.y, axis.z, 0f);
            }

            var c = Vector3.Cross(from, to);
            return Normalize(c.x, c.y, c.z, 1 + dot);
        }

        /// <summary>Normalised linear interpolation the shorter way round; t is clamped to 0..1.</summary>
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            return LerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        private static Quaternion LerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            var sign = Dot(a, b) < 0f ? -1f : 1f;
            return Normalize(
                a.x * (1f - t) + sign * b.x * t,
                a.y * (1f - t) + sign * b.y * t,
                a.z * (1f - t) + sign * b.z * t,
                a.w * (1f - t) + sign * b.w * t);
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            return SlerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        /// <summary>
        /// Spherical interpolation the shorter way round, as the engine does it: for rotations less
        /// than about 36 degrees apart (dot of 0.95 or more) it falls back to Lerp.
        /// </summary>
        private static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            var dot = Dot(a, b);
            if (dot < 0f)
            {
                dot = -dot;
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            }

            if (dot >= 0.95f)
            {
                return LerpUnclamped(a, b, t);
            }

            var angle = Math.Acos(dot);
            var sinDiv = 1.0 / Math.Sin(angle);
            var wa = Math.Sin(angle * (1 - t)) * sinDiv;
            var wb = Math.Sin(angle * t) * sinDiv;
            return new Quaternion(
                (float)(a.x * wa + b.x * wb),
                (float)(a.y * wa + b.y * wb),
                (float)(a.z * wa + b.z * wb),
                (float)(a.w * wa + b.w * wb));
        }

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            var angle = Angle(from, to);
            if (angle == 0f)
            {
                return to;
            }

            return SlerpUnclamped(from, to, Mathf.Min(1f, maxDegreesDelta / angle));
        }

        /// <summary>Angle in degrees between two rotations, 0..180.</summary>
        private static float Angle(Quaternion a, Quaternion b)
        {
            var dot = Mathf.Min(Math.Abs(Dot(a, b)), 1f);
            return dot > 1f - kEpsilon ? 0f : (float)(Math.Acos(dot) * 2.0 * Mathf.Rad2Deg);
        }

        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            return new Quaternion(
                lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
                lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
                lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
                lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            var x2 = rotation.x * 2f;
            var y2 = rotation.y * 2f;
            var z2 = rotation.z * 2f;
            var xx = rotation.x * x2;
            var yy = rotation.y * y2;
            var zz = rotation.z * z2;
            var xy = rotation.x * y2;
            var xz = rotation.x * z2;
            var yz = rotation.y * z2;
            var wx = rotation.w * x2;
            var wy = rotation.w * y2;
            var wz = rotation.w * z2;
            return new Vector3(
                (1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z,
                (xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z,
                (xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
        }

        private static float Dot(Quaternion a, Quaternion b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        }

        private static Quaternion AxisRotation(float degrees, int axis)
        {
            var half = degrees * (Math.PI / 180.0) * 0.5;
            var s = (float)Math.Sin(half);
            var c = (float)Math.Cos(half);
            switch (axis)
            {
                case 0:
                    return new Quaternion(s, 0f, 0f, c);
                case 1:
                    return new Quaternion(0f, s, 0f, c);
                default:
                    return new Quaternion(0f, 0f, s, c);
            }
        }

        private static Quaternion Normalize(double qx, double qy, double qz, double qw)
        {
            var n = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
            if (n < 1e-12)
            {
                return identity;
            }

            return new Quaternion((float)(qx / n), (float)(qy / n), (float)(qz / n), (float)(qw / n));
        }

        /// <summary>The rotation whose matrix has the given orthonormal columns.</summary>
        private static Quaternion FromAxes(Vector3 xAxis, Vector3 yAxis, Vector3 zAxis)
        {
            double m00 = xAxis.x, m10 = xAxis.y, m20 = xAxis.z;
            double m01 = yAxis.x, m11 = yAxis.y, m21 = yAxis.z;
            double m02 = zAxis.x, m12 = zAxis.y, m22 = zAxis.z;
            var trace = m00 + m11 + m22;
            if (trace > 0)
            {
                var s = Math.Sqrt(trace + 1) * 2;
                return Normalize((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25 * s);
            }

            if (m00 > m11 && m00 > m22)
            {
                var s = Math.Sqrt(1 + m00 - m11 - m22) * 2;
                return Normalize(0.25 * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
            }

            if (m11 > m22)
            {
                var s = Math.Sqrt(1 + m11 - m00 - m22) * 2;
                return Normalize((m01 + m10) / s, 0.25 * s, (m12 + m21) / s, (m02 - m20) / s);
            }

            var t = Math.Sqrt(1 + m22 - m00 - m11) * 2;
            return Normalize((m02 + m20) / t, (m12 + m21) / t, 0.25 * t, (m10 - m01) / t);
        }

        /// <summary>Radians (-pi..pi) to degrees in 0..360, leaving a hair below 0 as it is, as the engine does.</summary>
        private static float MakePositive(double radians)
        {
            if (radians < -0.0001)
            {
                radians += 2 * Math.PI;
            }

            return (float)(radians * (180.0 / Math.PI));
        }
    }
}
