using System;
using OpenTK;

namespace GLSV
{
    /// <summary>
    /// Conversions between Euler angles (degrees), quaternions and axis-angle rotations.
    /// </summary>
    public static class RotationUtils
    {
        /// <summary>
        /// Quaternion of the Euler angles (degrees) as GL.Rotate about the axes in the order's letters:
        /// the last letter's axis turns the points first (XYZ is the matrix Rx Ry Rz: Z, then Y, then X).
        /// </summary>
        public static Quaternion QuatfromEuler(Vector3d eulerDegrees, RotationOrder order)
        {
            Quaternion qx = Quaternion.FromAxisAngle(Vector3.UnitX, (float)(eulerDegrees.X * Math.PI / 180.0));
            Quaternion qy = Quaternion.FromAxisAngle(Vector3.UnitY, (float)(eulerDegrees.Y * Math.PI / 180.0));
            Quaternion qz = Quaternion.FromAxisAngle(Vector3.UnitZ, (float)(eulerDegrees.Z * Math.PI / 180.0));
            switch (order)
            {
                case RotationOrder.XZY: return qx * qz * qy;
                case RotationOrder.YXZ: return qy * qx * qz;
                case RotationOrder.YZX: return qy * qz * qx;
                case RotationOrder.ZXY: return qz * qx * qy;
                case RotationOrder.ZYX: return qz * qy * qx;
                default: return qx * qy * qz;
            }
        }

        /// <summary>
        /// Angle in radians of the rotation whose quaternion has this w.
        /// </summary>
        public static float GetAxisAngle(float w)
        {
            return (float)(2.0 * Math.Acos(Math.Max(-1.0, Math.Min(1.0, w))));
        }

        /// <summary>
        /// Axis (x, y, z) and angle in radians (w) of a quaternion.
        /// </summary>
        public static Vector4d AxisAnglefromQuat(Quaternion q)
        {
            q.Normalize();
            double angle = GetAxisAngle(q.W);
            double s = Math.Sqrt(1.0 - q.W * q.W);
            if (s < 0.0001)
                return new Vector4d(1, 0, 0, angle);
            return new Vector4d(q.X / s, q.Y / s, q.Z / s, angle);
        }

        /// <summary>
        /// Rotates a vector by a quaternion.
        /// </summary>
        public static Vector3d MultiplyQuatVec3(Quaternion q, Vector3d v)
        {
            Quaterniond qd = new Quaterniond(q.X, q.Y, q.Z, q.W);
            return Vector3d.Transform(v, qd);
        }
    }
}
