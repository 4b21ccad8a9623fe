/*
 * A mutable 2D float vector value type with helper constructors, unit-axis factories, length and
 * squared-distance helpers, and component-wise arithmetic operators. Normalization divides each
 * component by the magnitude computed with MathF.Sqrt.
 */
using System;

namespace CSharpScripts.ManagedCodes
{
    public struct Vector2D
    {
        public float x;
        public float y;

        public Vector2D(float _value)
        {
            x = _value;
            y = _value;
        }

        public Vector2D(float _x, float _y)
        {
            x = _x;
            y = _y;
        }

        public static Vector2D zero()
        {
            return new Vector2D(0.0f, 0.0f);
        }

        public static Vector2D left()
        {
            return new Vector2D(-1.0f, 0.0f);
        }

        public static Vector2D right()
        {
            return new Vector2D(1.0f, 0.0f);
        }

        public static float Magnitude(Vector2D _v)
        {
            return MathF.Sqrt(_v.x * _v.x + _v.y * _v.y);
        }

        // The zero vector has no direction: it stays zero.
        public static Vector2D NormalizeVector(Vector2D _v)
        {
            float length = Magnitude(_v);
            // The comparison is exact, so only a true zero vector takes this branch; for example,
            // (3,4) has length 5 and becomes (0.6,0.8).
            if (length == 0.0f)
                return zero();
            return _v / length;
        }

        public static float DistanceSquared(Vector2D _a, Vector2D _b)
        {
            // The square root is skipped, which suits comparing distances: (1,1) and (4,5) differ
            // by (-3,-4) and give 9+16 = 25.
            Vector2D d = _a - _b;
            return d.x * d.x + d.y * d.y;
        }

        public static Vector2D operator +(Vector2D _a, Vector2D _b)
        {
            return new Vector2D(_a.x + _b.x, _a.y + _b.y);
        }

        public static Vector2D operator -(Vector2D _a, Vector2D _b)
        {
            return new Vector2D(_a.x - _b.x, _a.y - _b.y);
        }

        public static Vector2D operator *(Vector2D _v, float _scalar)
        {
            return new Vector2D(_v.x * _scalar, _v.y * _scalar);
        }

        /// <summary>
        /// There is no zero check, so dividing by 0 follows float rules instead of throwing.
        /// </summary>
        public static Vector2D operator /(Vector2D _v, float _scalar)
        {
            return new Vector2D(_v.x / _scalar, _v.y / _scalar);
        }
    }
}
