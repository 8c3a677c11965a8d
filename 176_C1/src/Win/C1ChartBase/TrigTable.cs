/*
 * Returns the cosine, sine or tangent of a whole-degree angle from 360-entry tables, each built on
 * its first use. The angle is first reduced into 0..359, so -90 becomes -90 % 360 + 360 = 270.
 */
using System;


namespace C1.Win.C1ChartBase
{
    internal class TrigTable
	{
		static double[] _cos;
		static double[] _sin;
		static double[] _tan;

		public static double Cos(int a)
		{
			if(_cos == null)
			{
				_cos = new double[360];
				for(int i=0; i<360; i++)
				{
					_cos[i] = System.Math.Cos(i*System.Math.PI/180);
				}
			}
			a %= 360;
			if(a<0) a += 360;
			return _cos[a];
		}
		public static double Sin(int a)
		{
			if(_sin == null)
			{
				_sin = new double[360];
				for(int i=0; i<360; i++)
				{
					_sin[i] = System.Math.Sin(i*System.Math.PI/180);
				}
			}
			a %= 360;
			if(a<0) a += 360;
			return _sin[a];
		}
		public static double Tan(int a)
		{
			if(_tan == null)
			{
				_tan = new double[360];
				for(int i=0; i<360; i++)
				{
					_tan[i] = System.Math.Tan(i*System.Math.PI/180);
				}
			}
			a %= 360;
			if(a<0) a += 360;
			return _tan[a];
		}
	}
}
