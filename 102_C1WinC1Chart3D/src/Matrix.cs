/*
 * Provides the homogeneous-coordinate math used to place 3D chart points: a four-part vector and a
 * 4x4 matrix. A transform is built on a matrix with Rotate, Translate and Scale, each of which
 * right-multiplies the current matrix, so the step added last is the first applied to a point. A
 * vector is transformed by its Multiply, which treats it as a column. It then divides x, y and z
 * by the resulting w and resets w to 1, which is how a term set by SetPerspective scales
 * coordinates with depth.
 */
using System;
using System.Globalization;
using C1.Util.Localization;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// Summary description for c1Chart3DVector.
	/// </summary>
	internal struct c1Chart3DVector
	{
		public double x;
		public double y;
		public double z;
		public double w;



		/// <summary>
		/// Handy method to printout the c1Chart3DVector
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return string.Format(CultureInfo.CurrentCulture,"{0} {1} {2}",x,y,z);
		}

		/// <summary>
		/// The three-value constructors set w to 1 so that the translation column of a matrix
		/// applies in full.
		/// </summary>
		public c1Chart3DVector(float _x,float _y,float _z, float _w)
		{
			x = _x;y = _y;z = _z;w = _w;
		}
		public c1Chart3DVector(float _x,float _y,float _z)
		{
			x = _x;y = _y;z = _z;w = 1;
		}
		public c1Chart3DVector(double _x,double _y,double _z)
		{
			x = _x;y = _y;z = _z;w = 1;
		}
		public c1Chart3DVector(c1Chart3DVector v)
		{
			x = v.x;
			y = v.y;
			z = v.z;
			w = v.w;
		}
		/// <summary>
		/// Subtracts only x, y and z; w keeps its value.
		/// </summary>
		public void Subtract(c1Chart3DVector v)
		{
			x -= v.x;
			y -= v.y;
			z -= v.z;
		}
		/// <summary>
		/// Indexes 0 to 3 map to x, y, z and w; any other index throws.
		/// </summary>
		public double this[int i]
		{
			get
			{
				switch(i)
				{
					case 0:
						return x;
					case 1:
						return y;
					case 2:
						return z;
					case 3:
						return w;
					default:
                        throw new ArgumentOutOfRangeException(C1Localizer.GetString("c1Chart3dVector"));
				}
			}
			set
			{
				switch(i)
				{
					case 0:
						x = value;
						break;
					case 1:
						y = value;
						break;
					case 2:
						z = value;
						break;
					case 3:
						w = value;
						break;
					default:
                        throw new ArgumentOutOfRangeException( C1Localizer.GetString( "c1Chart3dVector" ));
				}
			}
		}
		public void Setup(float _x,float _y,float _z)
		{
			x = _x;
			y = _y;
			z = _z;
			w = 1;
		}
		public void Setup(double _x,double _y,double _z)
		{
			x = _x;
			y = _y;
			z = _z;
			w = 1;
		}
		public void Setup(C1Chart3DPoint p)
		{
			x = p.X;
			y = p.Y;
			z = p.Z;
			w = 1;
		}
		/// <summary>
		/// Computes m times this vector as a column; when w is 1 the w factor on the last column is
		/// dropped. For example, after Translate(1,2,3) on an identity matrix, the point (1,1,1)
		/// becomes (2,3,4) with w 1.
		/// </summary>
		public void Multiply(c1Chart3DMatrix m)
		{
			double d = 1.0;
			c1Chart3DVector v;
			v = new c1Chart3DVector();

            if (w == 1.0)
            {
                v.x = (m.Elements[0, 0] * x) + (m.Elements[0, 1] * y) + (m.Elements[0, 2] * z) + m.Elements[0, 3];
                v.y = (m.Elements[1, 0] * x) + (m.Elements[1, 1] * y) + (m.Elements[1, 2] * z) + m.Elements[1, 3];
                v.z = (m.Elements[2, 0] * x) + (m.Elements[2, 1] * y) + (m.Elements[2, 2] * z) + m.Elements[2, 3];
                v.w = (m.Elements[3, 0] * x) + (m.Elements[3, 1] * y) + (m.Elements[3, 2] * z) + m.Elements[3, 3];
            }
            else
            {
                v.x = ((m.Elements[0, 0]) * x) + ((m.Elements[0, 1]) * y) + ((m.Elements[0, 2]) * z) + (m.Elements[0, 3] * w);
                v.y = ((m.Elements[1, 0]) * x) + ((m.Elements[1, 1]) * y) + ((m.Elements[1, 2]) * z) + (m.Elements[1, 3] * w);
                v.z = ((m.Elements[2, 0]) * x) + ((m.Elements[2, 1]) * y) + ((m.Elements[2, 2]) * z) + (m.Elements[2, 3] * w);
                v.w = ((m.Elements[3, 0]) * x) + ((m.Elements[3, 1]) * y) + ((m.Elements[3, 2]) * z) + (m.Elements[3, 3] * w);
            }
            try
			{
				// With SetPerspective(10) and the rest of the bottom row at identity, z = 2 gives
				// w = 1 - 0.1 = 0.9, so x, y and z are scaled by about 1.11.
				d = 1.0f/v.w;
			}
			catch(System.DivideByZeroException)
			{
			}
			
			//divide the x, y and z by w
			x = v.x * d;
			y = v.y * d;
			z = v.z * d;
			w = 1;
		}
		public double Distance(c1Chart3DVector v)
		{
			double dx,dy,dz;

			dx = (x - v.x);
			dy = (y - v.y);
			dz = (z - v.z);

			return Math.Sqrt(((dx * dx) + (dy * dy) + (dz * dz)));
		}
		/// <summary>
		/// Same as Distance without the square root, so it ranks distances in the same order.
		/// </summary>
		public double Distance2(c1Chart3DVector v)
		{
			double dx,dy,dz;

			dx = (x - v.x);
			dy = (y - v.y);
			dz = (z - v.z);

			return ((dx * dx) + (dy * dy) + (dz * dz));
		}
		public double Distance(C1Chart3DPoint p)
		{
			double dx,dy,dz;

			dx = (x - p.X);
			dy = (y - p.Y);
			dz = (z - p.Z);

			return Math.Sqrt(((dx * dx) + (dy * dy) + (dz * dz)));
		}
		public void Copy(c1Chart3DVector v)
		{
			x = v.x;
			y = v.y;
			z = v.z;
			w = v.w;
		}
		public double Length()
		{
			return Math.Sqrt(x*x + y*y + z*z);
		}
		/// <summary>
		/// Returns the dot product divided by both lengths, which is the cosine of the angle and
		/// not the angle itself; perpendicular vectors give 0 and parallel ones give 1.
		/// </summary>
		public double angle(c1Chart3DVector v)
		{
			double d;

			d = Length();
			d *= v.Length();
			d = ((x*v.x) + (y*v.y) + (z*v.z))/d;

			return d;
		}
	}

	/// <summary>
	/// c1Chart3DMatrix is 4x4 matrix, used to apply 3D value
	/// to 2D graphics
	/// </summary>
	internal class c1Chart3DMatrix
	{
		/// <summary>
		/// Indexed [row, column]; column 3 holds the translation and row 3 the perspective terms.
		/// </summary>
		public double[,] Elements;
		
		public c1Chart3DMatrix()
		{
            // Starts as the identity matrix.
            Elements = (double[,])Array.CreateInstance(typeof(double), 4, 4);
			Elements[0,0] = 1.0;
			Elements[1,1] = 1.0;
			Elements[2,2] = 1.0;
			Elements[3,3] = 1.0;
		}
		public c1Chart3DMatrix(c1Chart3DMatrix matrix)
		{
            Elements = (double[,])Array.CreateInstance(typeof(double), 4, 4);
			// Copies all 16 values so the new matrix does not share storage with the source.
			Array.Copy(matrix.Elements,Elements,16);
		}
		
		public double this[int i,int j]
		{
			get
			{
				return Elements[i,j];
			}
			set
			{
				Elements[i,j] = value;
			}
		}

		/// <summary>
		/// Restores the identity, which also clears any perspective term set by SetPerspective.
		/// </summary>
		public void Reset()
		{
			Elements[0,0] = 1.0;
			Elements[1,0] = 0.0;
			Elements[2,0] = 0.0;
			Elements[3,0] = 0.0;
			Elements[0,1] = 0.0;
			Elements[1,1] = 1.0;
			Elements[2,1] = 0.0;
			Elements[3,1] = 0.0;
			Elements[0,2] = 0.0;
			Elements[1,2] = 0.0;
			Elements[2,2] = 1.0;
			Elements[3,2] = 0.0;
			Elements[0,3] = 0.0;
			Elements[1,3] = 0.0;
			Elements[2,3] = 0.0;
			Elements[3,3] = 1.0;
		}
		/// <summary>
		/// The angle is in radians, as Math.Sin and Math.Cos expect; an axis value not listed
		/// leaves m as the identity, so the matrix is unchanged.
		/// </summary>
		public void Rotate(AxisTypeEnum axis, double angle)
		{
			double s,c;
			c1Chart3DMatrix m = new c1Chart3DMatrix();

			s = Math.Sin(angle);
			c = Math.Cos(angle);

			switch(axis)
			{
				case AxisTypeEnum.AxisX:
					m.Elements[1,1] = c;
					m.Elements[1,2] = -s;
					m.Elements[2,1] = s;
					m.Elements[2,2] = c;
					break;
				case AxisTypeEnum.AxisY:
					m.Elements[0,0] = c;
					m.Elements[0,2] = s;
					m.Elements[2,0] = -s;
					m.Elements[2,2] = c;
					break;
				case AxisTypeEnum.AxisZ:
					m.Elements[0,0] = c;
					m.Elements[0,1] = -s;
					m.Elements[1,0] = s;
					m.Elements[1,1] = c;
					break;
			}
			Multiply(m);
		}
		/// <summary>
		/// Builds a translation matrix and right-multiplies it onto this one.
		/// </summary>
		public void Translate(float dx, float dy, float dz)
		{
			c1Chart3DMatrix m = new c1Chart3DMatrix();

			m.Elements[0,3] = dx;
			m.Elements[1,3] = dy;
			m.Elements[2,3] = dz;
			Multiply(m);
		}
		public void Translate(double dx, double dy, double dz)
		{
			c1Chart3DMatrix m = new c1Chart3DMatrix();

			m.Elements[0,3] = dx;
			m.Elements[1,3] = dy;
			m.Elements[2,3] = dz;
			Multiply(m);
		}
		public void Scale(float sx, float sy, float sz)
		{
			c1Chart3DMatrix m = new c1Chart3DMatrix();

			m.Elements[0,0] = sx;
			m.Elements[1,1] = sy;
			m.Elements[2,2] = sz;
			Multiply(m);
		}
		public void Scale(double sx, double sy, double sz)
		{
			c1Chart3DMatrix m = new c1Chart3DMatrix();

			m.Elements[0,0] = sx;
			m.Elements[1,1] = sy;
			m.Elements[2,2] = sz;
			Multiply(m);
		}
		
		/// <summary>
		/// Multiply the m_matrix with given matrix
		/// </summary>
		/// <param name="matrix"></param>
		public void Multiply(c1Chart3DMatrix matrix)
		{
            // Products go to a temporary array because each one reads a full row of Elements,
            // which would otherwise be overwritten partway through.
            double[,] temp = (double[,])Array.CreateInstance(typeof(double), 4, 4);
            
            for(int i = 0;i < 4;i++)
			{
				for(int j = 0;j < 4;j++)
					temp[i,j] = (Elements[i,0] * matrix.Elements[0,j]) + 
            (Elements[i,1] * matrix.Elements[1,j]) +
						(Elements[i,2] * matrix.Elements[2,j]) +
						(Elements[i,3] * matrix.Elements[3,j]);
			}
           Array.Copy(temp, 0, Elements, 0, 16);
        }
		public void SetPerspective(double depth)
		{
			// Sets this single term directly instead of composing a matrix, replacing whatever the
			// bottom-row z entry held; a larger depth gives a weaker effect, for example depth 10
			// gives -0.05.
			Elements[3,2] = -(0.5)/depth;
		}
	}
}
