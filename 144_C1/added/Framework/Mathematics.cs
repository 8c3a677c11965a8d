// The small generic maths the GDI wrappers build on (C1.Framework.Mathematics is in no part):
// a vector and a row-major matrix over a number type, and an integer fraction, written from
// their callers (Coordinate, TransformMatrix, Graphics).
using System;
using System.Collections.Generic;

namespace C1.Framework.Mathematics
{
    /// <summary>A vector of numbers.</summary>
    public class Vector<T> where T : struct
    {
        protected T[] _data;

        public Vector(T[] data)
        {
            _data = data ?? throw new ArgumentNullException(nameof(data));
        }

        /// <summary>Gets the number of elements.</summary>
        public int Length => _data.Length;

        public T this[int index]
        {
            get { return _data[index]; }
            set { _data[index] = value; }
        }
    }

    /// <summary>
    /// A matrix of numbers. Products are computed in double precision and stored back in the
    /// element type. Two matrices are equal when their sizes and elements are.
    /// </summary>
    public class Matrix<T> where T : struct
    {
        protected T[,] _data;

        protected Matrix()
        {
        }

        public Matrix(int rows, int columns)
        {
            _data = new T[rows, columns];
        }

        public int Rows => _data.GetLength(0);

        public int Columns => _data.GetLength(1);

        public T this[int row, int column]
        {
            get { return _data[row, column]; }
            set { _data[row, column] = value; }
        }

        /// <summary>Replaces this matrix with <paramref name="matrix"/> × this.</summary>
        public void LeftMultiply(Matrix<T> matrix)
        {
            _data = Multiply(matrix._data, _data);
        }

        /// <summary>Replaces this matrix with this × <paramref name="matrix"/>.</summary>
        public void RightMultiply(Matrix<T> matrix)
        {
            _data = Multiply(_data, matrix._data);
        }

        private static T[,] Multiply(T[,] a, T[,] b)
        {
            int rows = a.GetLength(0), inner = a.GetLength(1), columns = b.GetLength(1);
            if (inner != b.GetLength(0))
                throw new ArgumentException("The matrix sizes do not match.");
            var result = new T[rows, columns];
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < columns; j++)
                {
                    double sum = 0;
                    for (int k = 0; k < inner; k++)
                        sum += Convert.ToDouble(a[i, k]) * Convert.ToDouble(b[k, j]);
                    result[i, j] = (T)Convert.ChangeType(sum, typeof(T));
                }
            }
            return result;
        }

        public override bool Equals(object obj)
        {
            var other = obj as Matrix<T>;
            if (other == null || other.Rows != Rows || other.Columns != Columns)
                return false;
            var comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < Rows; i++)
                for (int j = 0; j < Columns; j++)
                    if (!comparer.Equals(_data[i, j], other._data[i, j]))
                        return false;
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            foreach (T value in _data)
                hash = hash * 31 + value.GetHashCode();
            return hash;
        }

        public static bool operator ==(Matrix<T> a, Matrix<T> b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            return a.Equals(b);
        }

        public static bool operator !=(Matrix<T> a, Matrix<T> b)
        {
            return !(a == b);
        }
    }

    /// <summary>
    /// A fraction of two whole numbers (int or long). Conversions from floating point values keep
    /// four decimal places.
    /// </summary>
    public struct Fraction<T> where T : struct
    {
        private long _numerator;
        private long _denominator;

        public Fraction(T numerator, T denominator)
        {
            _numerator = Convert.ToInt64(numerator);
            _denominator = Convert.ToInt64(denominator);
        }

        private Fraction(long numerator, long denominator, bool _)
        {
            _numerator = numerator;
            _denominator = denominator;
        }

        public T Numerator => (T)Convert.ChangeType(_numerator, typeof(T));

        public T Denominator => (T)Convert.ChangeType(_denominator, typeof(T));

        /// <summary>Divides numerator and denominator by their greatest common divisor; the sign goes to the numerator.</summary>
        public void Simplify()
        {
            long a = Math.Abs(_numerator), b = Math.Abs(_denominator);
            while (b != 0)
            {
                long t = a % b;
                a = b;
                b = t;
            }
            if (a > 1)
            {
                _numerator /= a;
                _denominator /= a;
            }
            if (_denominator < 0)
            {
                _numerator = -_numerator;
                _denominator = -_denominator;
            }
        }

        public static Fraction<T> operator *(Fraction<T> a, Fraction<T> b)
        {
            return new Fraction<T>(a._numerator * b._numerator, a._denominator * b._denominator, true);
        }

        public static explicit operator float(Fraction<T> value)
        {
            return (float)value._numerator / value._denominator;
        }

        public static explicit operator double(Fraction<T> value)
        {
            return (double)value._numerator / value._denominator;
        }

        public static explicit operator Fraction<T>(float value)
        {
            return FromDouble(value);
        }

        public static explicit operator Fraction<T>(double value)
        {
            return FromDouble(value);
        }

        public static implicit operator Fraction<T>(int value)
        {
            return new Fraction<T>(value, 1, true);
        }

        private static Fraction<T> FromDouble(double value)
        {
            var result = new Fraction<T>((long)Math.Round(value * 10000), 10000, true);
            result.Simplify();
            return result;
        }

        public override string ToString()
        {
            return _numerator + "/" + _denominator;
        }
    }
}
