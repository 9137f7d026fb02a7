// Stand-in for Unity: UnityEngine.Matrix4x4.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    [StructLayout(LayoutKind.Sequential)]
    public struct Matrix4x4
    {
        // Column by column, as Unity stores them.
        public float m00, m10, m20, m30;
        public float m01, m11, m21, m31;
        public float m02, m12, m22, m32;
        public float m03, m13, m23, m33;

        /// <summary>
        /// Unlike Unity, which throws IndexOutOfRangeException, this stub checks no bounds, so a
        /// row or column outside 0 to 3 reaches memory past the matrix.
        /// </summary>
        public float this[int row, int column]
        {
            get { return Unsafe.Add(ref m00, row + column * 4); }
            set { Unsafe.Add(ref m00, row + column * 4) = value; }
        }

        // Translation * rotation * scale.
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Matrix4x4 m = new Matrix4x4();
            for (int c = 0; c < 3; c++)
            {
                Vector3 axis = q * new Vector3(c == 0 ? s.x : 0f, c == 1 ? s.y : 0f, c == 2 ? s.z : 0f);
                m[0, c] = axis.x;
                m[1, c] = axis.y;
                m[2, c] = axis.z;
            }
            m.m03 = pos.x;
            m.m13 = pos.y;
            m.m23 = pos.z;
            m.m33 = 1f;
            return m;
        }

        public Vector3 MultiplyVector(Vector3 v)
        {
            return new Vector3(
                m00 * v.x + m01 * v.y + m02 * v.z,
                m10 * v.x + m11 * v.y + m12 * v.z,
                m20 * v.x + m21 * v.y + m22 * v.z);
        }
    }
}
