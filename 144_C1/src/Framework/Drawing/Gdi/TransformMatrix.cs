/*
 * Represents a 2D affine transform as a 3x3 float matrix built on Matrix<float>, with points
 * treated as row vectors [x y 1], so the bottom row holds the translation. Each operation builds a
 * small matrix and combines it through LeftMultiply for Prepend or RightMultiply for Append. The
 * one-argument overloads use Append. Transform and InverseTransform map single coordinates, and
 * explicit conversions exchange the six elements with System.Drawing.Drawing2D.Matrix.
 */
using System;

using C1.Framework.Mathematics;

namespace C1.Framework.Drawing.Gdi
{
	public sealed class TransformMatrix : Matrix<float>
	{
		/// <summary>
		/// The identity matrix, which leaves every point unchanged.
		/// </summary>
		public TransformMatrix()
		{
			_data = new float[,] { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } };
		}

		/// <summary>
		/// The third column stays 0, 0, 1 in every constructor, which keeps the matrix affine.
		/// </summary>
		public TransformMatrix(float m11, float m12, float m21, float m22, float dx, float dy)
		{
			_data = new float[,] { { m11, m12, 0 }, { m21, m22, 0 }, { dx, dy, 1 } };
		}

		/// <summary>
		/// A pure translation by dx, dy.
		/// </summary>
		public TransformMatrix(float dx, float dy)
		{
			_data = new float[,] { { 1, 0, 0 }, { 0, 1, 0 }, { dx, dy, 1 } };
		}

		public TransformMatrix(float m11, float m12, float m21, float m22)
		{
			_data = new float[,] { { m11, m12, 0 }, { m21, m22, 0 }, { 0, 0, 1 } };
		}

		/// <summary>
		/// M11 to M22 form the top-left 2x2 block; Dx and Dy read row 2, columns 0 and 1.
		/// </summary>
		public float M11
		{
			get { return this[0, 0]; }
			set { this[0, 0] = value; }
		}

		public float M12
		{
			get { return this[0, 1]; }
			set { this[0, 1] = value; }
		}

		public float M21
		{
			get { return this[1, 0]; }
			set { this[1, 0] = value; }
		}

		public float M22
		{
			get { return this[1, 1]; }
			set { this[1, 1] = value; }
		}

		public float Dx
		{
			get { return this[2, 0]; }
			set { this[2, 0] = value; }
		}

		public float Dy
		{
			get { return this[2, 1]; }
			set { this[2, 1] = value; }
		}

		#region Operations

		public void Rotate(float angle)
		{
			Rotate(angle, TransformOrder.Append);
		}

		public void Translate(float offsetX, float offsetY)
		{
			Translate(offsetX, offsetY, TransformOrder.Append);
		}

		public void Scale(float scaleX, float scaleY)
		{
			Scale(scaleX, scaleY, TransformOrder.Append);
		}

		public void Shear(float shearX, float shearY)
		{
			Shear(shearX, shearY, TransformOrder.Append);
		}

		public void XAxisReflect()
		{
			XAxisReflect(TransformOrder.Append);
		}

		public void YAxisReflect()
		{
			YAxisReflect(TransformOrder.Append);
		}

		public void SlashReflect()
		{
			SlashReflect(TransformOrder.Append);
		}

		public void BackslashReflect()
		{
			BackslashReflect(TransformOrder.Append);
		}

		public void Rotate(float angle, TransformOrder order)
		{
			// Degrees are turned into radians. For 90°, M11 ≈ 0, M12 = 1, M21 = -1 and M22 ≈ 0, so
			// Transform maps (1, 0) to about (0, 1); with y pointing down, this turns clockwise on
			// screen.
			angle = angle * (float)Math.PI / 180;
			float sin = (float)Math.Sin(angle);
			float cos = (float)Math.Cos(angle);
			var matrix = new TransformMatrix(cos, sin, -sin, cos);
			if (order == TransformOrder.Prepend)
			{
				LeftMultiply(matrix);
			}
			else
			{
				RightMultiply(matrix);
			}
		}

		public void Translate(float offsetX, float offsetY, TransformOrder order)
		{
			var matrix = new TransformMatrix(offsetX, offsetY);
			if (order == TransformOrder.Prepend)
			{
				LeftMultiply(matrix);
			}
			else
			{
				RightMultiply(matrix);
			}
		}

		public void Scale(float scaleX, float scaleY, TransformOrder order)
		{
			var matrix = new TransformMatrix(scaleX, 0, 0, scaleY);
			if (order == TransformOrder.Prepend)
			{
				LeftMultiply(matrix);
			}
			else
			{
				RightMultiply(matrix);
			}
		}

		public void Shear(float shearX, float shearY, TransformOrder order)
		{
			// Through the layout used in Transform, this gives x' = x + y·shearX and y' = x·shearY
			// + y.
			var matrix = new TransformMatrix(1, shearY, shearX, 1);
			if (order == TransformOrder.Prepend)
			{
				LeftMultiply(matrix);
			}
			else
			{
				RightMultiply(matrix);
			}
		}

		public void XAxisReflect(TransformOrder order)
		{
			// Negates y; YAxisReflect negates x instead.
			var matrix = new TransformMatrix(1, 0, 0, -1);
			if (order == TransformOrder.Prepend)
			{
				LeftMultiply(matrix);
			}
			else
			{
				RightMultiply(matrix);
			}
		}

		public void YAxisReflect(TransformOrder order)
		{
			var matrix = new TransformMatrix(-1, 0, 0, 1);
			if (order == TransformOrder.Prepend)
			{
				LeftMultiply(matrix);
			}
			else
			{
				RightMultiply(matrix);
			}
		}

		public void SlashReflect(TransformOrder order)
		{
			// Swaps x and y; BackslashReflect swaps them and negates both.
			var matrix = new TransformMatrix(0, 1, 1, 0);
			if (order == TransformOrder.Prepend)
			{
				LeftMultiply(matrix);
			}
			else
			{
				RightMultiply(matrix);
			}
		}

		public void BackslashReflect(TransformOrder order)
		{
			var matrix = new TransformMatrix(0, -1, -1, 0);
			if (order == TransformOrder.Prepend)
			{
				LeftMultiply(matrix);
			}
			else
			{
				RightMultiply(matrix);
			}
		}

		public Coordinate Transform(Coordinate value)
		{
			// Row-vector product: x' = x·M11 + y·M21 + Dx and y' = x·M12 + y·M22 + Dy.
			return new Coordinate(value.X * M11 + value.Y * M21 + Dx, value.X * M12 + value.Y * M22 + Dy);
		}

		public Coordinate InverseTransform(Coordinate value)
		{
			// Removes the translation, then solves the 2x2 part by Cramer's rule. With det 0,
			// float division gives infinities or NaN instead of throwing. For example, scale 2, 2
			// with Dx 10 maps (30, 4) back to (10, 2).
			float det = M11 * M22 - M12 * M21;
			return new Coordinate(((value.X - Dx) * M22 - (value.Y - Dy) * M21) / det, ((value.Y - Dy) * M11 - (value.X - Dx) * M12) / det);
		}

		public void RotateAt(Coordinate point, float angle)
		{
			RotateAt(point, angle, TransformOrder.Append);
		}

		public void ReflectAt(Coordinate startPoint, Coordinate endPoint)
		{
			ReflectAt(startPoint, endPoint, TransformOrder.Append);
		}

		public void ScaleAt(Coordinate point, float scaleX, float scaleY)
		{
			ScaleAt(point, scaleX, scaleY, TransformOrder.Append);
		}

		public void RotateAt(Coordinate point, float angle, TransformOrder order)
		{
			// For Append, the pivot is moved to the origin, the matrix rotated, then the pivot
			// moved back; Prepend issues the same three steps in reverse order.
			if (order == TransformOrder.Prepend)
			{
				Translate(point.X, point.Y, order);
				Rotate(angle, order);
				Translate(-point.X, -point.Y, order);
			}
			else
			{
				Translate(-point.X, -point.Y, order);
				Rotate(angle, order);
				Translate(point.X, point.Y, order);
			}
		}

		public void ReflectAt(Coordinate startPoint, Coordinate endPoint, TransformOrder order)
		{
			// The angle of the mirror line in degrees, taken from its slope; a vertical line
			// (equal X) uses 90 to avoid dividing by zero. For (0,0) to (1,1) the angle is 45.
			float angle = endPoint.X == startPoint.X ? 90 : (float)(Math.Atan((endPoint.Y - startPoint.Y) / (endPoint.X - startPoint.X)) * 180 / Math.PI);
			if (order == TransformOrder.Prepend)
			{
				Translate(startPoint.X, startPoint.Y, order);
				Rotate(angle, order);
				XAxisReflect(order);
				Rotate(-angle, order);
				Translate(-startPoint.X, -startPoint.Y, order);
			}
			else
			{
				// The line is moved to the origin and turned onto the x-axis, mirrored there, then
				// turned back and moved back.
				Translate(-startPoint.X, -startPoint.Y, order);
				Rotate(-angle, order);
				XAxisReflect(order);
				Rotate(angle, order);
				Translate(startPoint.X, startPoint.Y, order);
			}
		}

		public void ScaleAt(Coordinate point, float scaleX, float scaleY, TransformOrder order)
		{
			if (order == TransformOrder.Prepend)
			{
				Translate(point.X, point.Y, order);
				Scale(scaleX, scaleY, order);
				Translate(-point.X, -point.Y, order);
			}
			else
			{
				Translate(-point.X, -point.Y, order);
				Scale(scaleX, scaleY, order);
				Translate(point.X, point.Y, order);
			}
		}

		#endregion

		#region Conversion
		public static explicit operator System.Drawing.Drawing2D.Matrix(TransformMatrix value)
		{
			// The element order M11, M12, M21, M22, Dx, Dy matches the GDI+ constructor and the
			// Elements array read in the reverse conversion.
			return new System.Drawing.Drawing2D.Matrix((float)value.M11, (float)value.M12, (float)value.M21, (float)value.M22, (float)value.Dx, (float)value.Dy);
		}

		public static explicit operator TransformMatrix(System.Drawing.Drawing2D.Matrix value)
		{
			var elements = value.Elements;
			return new TransformMatrix(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
		}
		#endregion

		public static TransformMatrix Unit
		{
			// Returns a new identity matrix on each read, so a caller may change it without
			// affecting anyone else.
			get { return new TransformMatrix(); }
		}
	}
}
