// Stands in for the math types of SlimDX (SlimDX.dll, namespace SlimDX): Vector2, Vector3, Matrix and
// Color4, with the members the callers use. They compute for real, as D3DX does (row vectors,
// left-handed view and projection); matrix products, inverses and rotations hand on to System.Numerics.Matrix4x4.
using System;
using System.Runtime.InteropServices;

namespace SlimDX
{
    [Serializable, StructLayout(LayoutKind.Sequential)]
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y) { X = x; Y = y; }
    }

    [Serializable, StructLayout(LayoutKind.Sequential)]
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

        public float Length() { return (float)Math.Sqrt(X * X + Y * Y + Z * Z); }

        public void Normalize()
        {
            float length = Length();
            if (length == 0)
                return;
            X /= length; Y /= length; Z /= length;
        }

        public static Vector3 Normalize(Vector3 vector) { vector.Normalize(); return vector; }

        public static Vector3 Add(Vector3 left, Vector3 right) { return left + right; }

        public static Vector3 Subtract(Vector3 left, Vector3 right) { return left - right; }

        internal static float Dot(Vector3 left, Vector3 right) { return left.X * right.X + left.Y * right.Y + left.Z * right.Z; }

        public static Vector3 Cross(Vector3 left, Vector3 right)
        {
            return new Vector3(left.Y * right.Z - left.Z * right.Y,
                               left.Z * right.X - left.X * right.Z,
                               left.X * right.Y - left.Y * right.X);
        }

        public static float Distance(Vector3 value1, Vector3 value2) { return (value1 - value2).Length(); }

        /// <summary>(X, Y, Z, 1) times the matrix, divided by the resulting w.</summary>
        public static Vector3 TransformCoordinate(Vector3 coord, Matrix m)
        {
            float x = coord.X * m.M11 + coord.Y * m.M21 + coord.Z * m.M31 + m.M41;
            float y = coord.X * m.M12 + coord.Y * m.M22 + coord.Z * m.M32 + m.M42;
            float z = coord.X * m.M13 + coord.Y * m.M23 + coord.Z * m.M33 + m.M43;
            float w = coord.X * m.M14 + coord.Y * m.M24 + coord.Z * m.M34 + m.M44;
            return new Vector3(x / w, y / w, z / w);
        }

        /// <summary>Object space to the viewport: x right and y down in pixels, z from minZ to maxZ.</summary>
        public static Vector3 Project(Vector3 vector, float x, float y, float width, float height, float minZ, float maxZ, Matrix worldViewProjection)
        {
            Vector3 v = TransformCoordinate(vector, worldViewProjection);
            return new Vector3((1.0f + v.X) * 0.5f * width + x,
                               (1.0f - v.Y) * 0.5f * height + y,
                               v.Z * (maxZ - minZ) + minZ);
        }

        /// <summary>The inverse of Project.</summary>
        public static Vector3 Unproject(Vector3 vector, float x, float y, float width, float height, float minZ, float maxZ, Matrix worldViewProjection)
        {
            Vector3 v = new Vector3((vector.X - x) / width * 2.0f - 1.0f,
                                    -((vector.Y - y) / height * 2.0f - 1.0f),
                                    (vector.Z - minZ) / (maxZ - minZ));
            return TransformCoordinate(v, Matrix.Invert(worldViewProjection));
        }

        public static Vector3 operator +(Vector3 left, Vector3 right) { return new Vector3(left.X + right.X, left.Y + right.Y, left.Z + right.Z); }
        public static Vector3 operator -(Vector3 left, Vector3 right) { return new Vector3(left.X - right.X, left.Y - right.Y, left.Z - right.Z); }
        public static Vector3 operator *(Vector3 value, float scale) { return new Vector3(value.X * scale, value.Y * scale, value.Z * scale); }
    }

    /// <summary>A 4x4 matrix for row vectors: the translation is in M41..M43.</summary>
    [Serializable, StructLayout(LayoutKind.Sequential)]
    public struct Matrix
    {
        public float M11, M12, M13, M14;
        public float M21, M22, M23, M24;
        public float M31, M32, M33, M34;
        public float M41, M42, M43, M44;

        public static Matrix Identity
        {
            get { return new Matrix { M11 = 1f, M22 = 1f, M33 = 1f, M44 = 1f }; }
        }

        public static Matrix Multiply(Matrix left, Matrix right)
        {
            return FromNumerics(System.Numerics.Matrix4x4.Multiply(ToNumerics(left), ToNumerics(right)));
        }

        public static Matrix operator *(Matrix left, Matrix right) { return Multiply(left, right); }

        public static bool operator ==(Matrix left, Matrix right) { return ToNumerics(left) == ToNumerics(right); }
        public static bool operator !=(Matrix left, Matrix right) { return !(left == right); }

        public override bool Equals(object obj) { return obj is Matrix && this == (Matrix)obj; }
        public override int GetHashCode() { return ToNumerics(this).GetHashCode(); }

        public float Determinant() { return ToNumerics(this).GetDeterminant(); }

        /// <summary>The inverse; a singular matrix gives all NaN, where D3DX would give null.</summary>
        public static Matrix Invert(Matrix matrix)
        {
            System.Numerics.Matrix4x4 result;
            System.Numerics.Matrix4x4.Invert(ToNumerics(matrix), out result);
            return FromNumerics(result);
        }

        public static Matrix Translation(float x, float y, float z)
        {
            Matrix m = Identity;
            m.M41 = x; m.M42 = y; m.M43 = z;
            return m;
        }

        public static Matrix Translation(Vector3 amount) { return Translation(amount.X, amount.Y, amount.Z); }

        public static Matrix Scaling(float x, float y, float z)
        {
            return new Matrix { M11 = x, M22 = y, M33 = z, M44 = 1f };
        }

        public static Matrix RotationX(float angle) { return FromNumerics(System.Numerics.Matrix4x4.CreateRotationX(angle)); }
        public static Matrix RotationY(float angle) { return FromNumerics(System.Numerics.Matrix4x4.CreateRotationY(angle)); }
        public static Matrix RotationZ(float angle) { return FromNumerics(System.Numerics.Matrix4x4.CreateRotationZ(angle)); }

        /// <summary>Rotation about the axis, which need not be normalized.</summary>
        public static Matrix RotationAxis(Vector3 axis, float angle)
        {
            axis.Normalize();
            return FromNumerics(System.Numerics.Matrix4x4.CreateFromAxisAngle(new System.Numerics.Vector3(axis.X, axis.Y, axis.Z), angle));
        }

        /// <summary>Roll about Z, then pitch about X, then yaw about Y.</summary>
        public static Matrix RotationYawPitchRoll(float yaw, float pitch, float roll)
        {
            return FromNumerics(System.Numerics.Matrix4x4.CreateFromYawPitchRoll(yaw, pitch, roll));
        }

        public static Matrix LookAtLH(Vector3 eye, Vector3 target, Vector3 up)
        {
            Vector3 zaxis = Vector3.Normalize(target - eye);
            Vector3 xaxis = Vector3.Normalize(Vector3.Cross(up, zaxis));
            Vector3 yaxis = Vector3.Cross(zaxis, xaxis);
            return new Matrix
            {
                M11 = xaxis.X, M12 = yaxis.X, M13 = zaxis.X,
                M21 = xaxis.Y, M22 = yaxis.Y, M23 = zaxis.Y,
                M31 = xaxis.Z, M32 = yaxis.Z, M33 = zaxis.Z,
                M41 = -Vector3.Dot(xaxis, eye), M42 = -Vector3.Dot(yaxis, eye), M43 = -Vector3.Dot(zaxis, eye), M44 = 1f
            };
        }

        public static Matrix PerspectiveFovLH(float fov, float aspect, float znear, float zfar)
        {
            float yScale = (float)(1.0 / Math.Tan(fov * 0.5));
            return new Matrix
            {
                M11 = yScale / aspect, M22 = yScale,
                M33 = zfar / (zfar - znear), M34 = 1f,
                M43 = -znear * zfar / (zfar - znear)
            };
        }

        public static Matrix OrthoOffCenterLH(float left, float right, float bottom, float top, float znear, float zfar)
        {
            return new Matrix
            {
                M11 = 2f / (right - left), M22 = 2f / (top - bottom), M33 = 1f / (zfar - znear),
                M41 = (left + right) / (left - right), M42 = (top + bottom) / (bottom - top), M43 = znear / (znear - zfar), M44 = 1f
            };
        }

        static System.Numerics.Matrix4x4 ToNumerics(Matrix m)
        {
            return new System.Numerics.Matrix4x4(m.M11, m.M12, m.M13, m.M14, m.M21, m.M22, m.M23, m.M24,
                                                 m.M31, m.M32, m.M33, m.M34, m.M41, m.M42, m.M43, m.M44);
        }

        static Matrix FromNumerics(System.Numerics.Matrix4x4 m)
        {
            return new Matrix
            {
                M11 = m.M11, M12 = m.M12, M13 = m.M13, M14 = m.M14,
                M21 = m.M21, M22 = m.M22, M23 = m.M23, M24 = m.M24,
                M31 = m.M31, M32 = m.M32, M33 = m.M33, M34 = m.M34,
                M41 = m.M41, M42 = m.M42, M43 = m.M43, M44 = m.M44
            };
        }
    }

    /// <summary>A colour as four floats from 0 to 1.</summary>
    [Serializable, StructLayout(LayoutKind.Sequential)]
    public struct Color4
    {
        public float Red;
        public float Green;
        public float Blue;
        public float Alpha;

        public Color4(System.Drawing.Color color)
        {
            Alpha = color.A / 255f; Red = color.R / 255f; Green = color.G / 255f; Blue = color.B / 255f;
        }

        internal System.Drawing.Color ToColor()
        {
            return System.Drawing.Color.FromArgb(ToByte(Alpha), ToByte(Red), ToByte(Green), ToByte(Blue));
        }

        static int ToByte(float value) { return (int)(Math.Max(0f, Math.Min(1f, value)) * 255f + 0.5f); }

        public static implicit operator Color4(System.Drawing.Color value) { return new Color4(value); }
        public static bool operator ==(Color4 left, Color4 right) { return left.Alpha == right.Alpha && left.Red == right.Red && left.Green == right.Green && left.Blue == right.Blue; }
        public static bool operator !=(Color4 left, Color4 right) { return !(left == right); }

        public override bool Equals(object obj) { return obj is Color4 && this == (Color4)obj; }
        public override int GetHashCode() { return ToColor().ToArgb(); }
    }
}
