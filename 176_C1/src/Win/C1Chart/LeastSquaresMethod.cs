using System;
using System.Text;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
	// LS routines

	internal class LeastSquaresMethod
	{
		public enum FitType { Poly, Expo, Log, Power, Fourier };

		static void PolyCreateBasisFunctions(int np, int nt, double[] x, double[,] basis, bool zero)
		{
			for (int i = 0; i < np; i++)
			{
				if (zero)
				{
					basis[i, 0] = x[i];
					if (nt > 1)
						basis[i, 1] = x[i] * x[i];
				}
				else
				{
					basis[i, 0] = 1.0;
					if (nt > 1)
						basis[i, 1] = x[i];
				}
				// Each column is x times the previous one. Without the intercept, column j is x^j.
				// With zero set, column j is x^(j+1) and the constant column is absent.
				for (int j = 2; j < nt; j++)
					basis[i, j] = x[i] * basis[i, j - 1];
			}
		}

		static void FourierCreateBasisFunctions(int np, int nt, double[] x, double[,] basis)
		{
			for (int i = 0; i < np; i++)
			{
				basis[i, 0] = 1.0;
				if (nt > 1)
					basis[i, 1] = System.Math.Cos(x[i]);
				if (nt > 2)
					basis[i, 2] = System.Math.Sin(x[i]);
				for (int j = 3; j < nt; j++)
				{
					// Column j uses harmonic (j + 1) / 2, cosine for odd j and sine for even j.
					// Example: j = 5 gives cos 3x. Aproximate must keep the same mapping.
					int a = (j + 1) / 2;
					if ((j % 2) == 1)
						basis[i, j] = System.Math.Cos(a * x[i]);
					else
						basis[i, j] = System.Math.Sin(a * x[i]);
				}
			}
		}

		static double PowerTransform(int np, double[] x, double[] y, double[] xt, double[] yt)
		{
			// The sign comes from the first y only. Every y must share it, and a zero y is
			// rejected, because Log needs a positive argument.
			double sign = (y[0] < 0) ? -1 : 1;

			for (int i = 0; i < np; i++)
			{
				if (x[i] <= 0)
					throw new Exception(C1Localizer.GetString("Incompatible data: x values should be positive."));

				double z = sign * y[i];
				if (z <= 0)
					throw new Exception(C1Localizer.GetString("Incompatible data: y values must all have the same sign."));

				// do not need to transform for basis calc
				xt[i] = System.Math.Log(x[i]);
				// Fits ln|y| = ln C + k ln x, so solution[0] is ln C and solution[1] is k.
				yt[i] = System.Math.Log(z);
			}
			return sign;
		}

		static void PowerCreateBasisFunctions(int np, double[] x, double[,] basis)
		{
			for (int i = 0; i < np; i++)
			{
				// data points must be 2 for power fit
				// coeff 0(leftmost) should only be 1
				basis[i, 0] = 1.0;

				// coeff 1 should only be x
				basis[i, 1] = x[i];
			}
		}

		// y=C*exp(kx)
		// y=C*e^(kx)
		// ln(y)=ln(C*e^(kx))
		// ln(y)=ln(C)+ln(e^(kx))
		// ln(y)=ln(C)+k*x
		// k=A1, ln(C)=A2
		static double ExpoTransform(int np, double[] x, double[] y, double[] xt, double[] yt)
		{
			double sign;

			// must conserve original data for basis calcs
			for (int i = 0; i < np; i++)
				xt[i] = x[i];

			// flip if y < 0
			sign = (y[0] < 0) ? -1 : 1;

			for (int i = 0; i < np; i++)
			{
				double z = sign * y[i];
				if (z <= 0)
					throw new Exception(C1Localizer.GetString("Incompatible data: for expo fit all Y values must have the same sign"));

				// ln(y)
				yt[i] = System.Math.Log(z);
			}
			return sign;
		}

		static void ExpoCreateBasisFunctions(int np, double[] x, double[,] Basis)
		{
			for (int i = 0; i < np; i++)
			{
				// data points must be 2 for expo fit
				// coeff 0(leftmost) should only be 1
				Basis[i, 0] = 1.0;

				// coeff 1 should only be x
				Basis[i, 1] = x[i];
			}
		}

		// Y=A*ln(x)+B
		// A=A1, B=A2
		static double LogTransform(int np, double[] x, double[] y, double[] xt, double[] yt)
		{
			double sign;

			// must conserve original data for basis calcs
			for (int i = 0; i < np; i++)
				yt[i] = y[i];

			// flip if x < 0
			sign = (x[0] < 0) ? -1 : 1;

			for (int i = 0; i < np; i++)
			{
				double z = sign * x[i];
				if (z <= 0)
					throw new Exception(C1Localizer.GetString("Incompatible data: for log fit all Y values must have the same sign"));

				// ln(x)
				xt[i] = System.Math.Log(z);
			}
			return sign;
		}

		static void LogCreateBasisFunctions(int np, double[] x, double[,] basis)
		{
			for (int i = 0; i < np; i++)
			{
				// data points must be 2 for log fit
				// coeff 0(leftmost) should only be x
				basis[i, 0] = x[i];

				// coeff 1 should only be 1
				basis[i, 1] = 1.0;
			}
		}

		static void CreateBasis(int np, double[] x, double[] y, int nt, double[] solution, double[,] basis, FitType fit, bool zero)
		{
			// error checking
			if (np < 2)
				throw new Exception(C1Localizer.GetString("Incompatible data: Less than 2 data points"));
			if (nt < 1)
				throw new Exception(C1Localizer.GetString("Incompatible data: Less than 1 coefficient in the fit"));
			// For Expo, Log, Power and fixed-intercept Poly fits, nt has already been adjusted
			// before this check.
			if (nt > np)
				throw new Exception(C1Localizer.GetString("Incompatible data: Number of data points less than number of terms"));

			// Runs after the intercept has been saved into factor, so zeroing here does not lose
			// it.
			for (int i = 0; i < nt; i++)
				solution[i] = 0.0;

			switch (fit)
			{
				// polynomial fit
				case FitType.Poly:
					PolyCreateBasisFunctions(np, nt, x, basis, zero);
					break;
				// power fit
				case FitType.Power:
					PowerCreateBasisFunctions(np, x, basis);
					break;
				// exponential fit
				case FitType.Expo:
					ExpoCreateBasisFunctions(np, x, basis);
					break;
				// logarithmic fit
				case FitType.Log:
					LogCreateBasisFunctions(np, x, basis);
					break;
				// sin/cos fit
				case FitType.Fourier:
					FourierCreateBasisFunctions(np, nt, x, basis);
					break;
			}
		}

		/// <summary>
		/// Builds the augmented system [BᵀB | Bᵀy] of size nt x (nt + 1). Only j &gt;= i is
		/// computed, then mirrored, because BᵀB is symmetric.
		/// </summary>
		static void ComputeNormalEquations(int np, int nt, double[,] basis, double[] y, double[,] a)
		{
			//Compute Normal equations
			int i, j, k;
			double t;

			/* Generates normal equations based on the function: M(Tr X Y) = M(Tr X M).
			   M = the original matrix supplied in the function call; Y = the
			   column vector that is last in the matrix; Tr = the symbol
			   for the transpose of a matrix; M(Tr X Y) = matrix product of
			   (transpose of m) x Y; M(Tr X M) = the matrix product of
			   (Transpose of M) x M.
			*/

			// The last column of the matrix a represents Tr X Y.

			for (i = 0; i < nt; i++)
			{
				// Begin outer_most loop for transpose of matrix
				t = 0.0;

				for (k = 0; k < np; k++)
				{
					// begin inner_most loop for transpose of matrix
					t += y[k] * basis[k, i];
				}
				// end of inner_most loop for transpose of matrix
				a[i, nt] = t;

				// Since Tr X Y is a row vector, not a matrix.

				for (j = i; j < nt; j++)
				{
					// begin of middle loop for reg. portion of matrix
					// M(Tr X M) represents the regular portion of matrix.

					t = 0.0;

					for (k = 0; k < np; k++)
					{
						// begin inner_most loop for reg. portion of matrix
						t += basis[k, j] * basis[k, i];
					}
					// end inner_most loop for reg. portion of matrix

					// M stores column of regular and transpose data.
					a[j, i] = t;
					a[i, j] = t;
				}
				// end middle loop for reg. portion of matrix
			}
			// end outer_most loop for transpose of matrix
		}

		static void NormalizeAndSolveGauss(int np, int nt, double[,] basis, double[] y, double[] solution)
		{
			// Normalize and solve using Gauss algorithm
			double[,] a = new double[nt, nt + 1];

			ComputeNormalEquations(np, nt, basis, y, a);

			// An epsilon of 0 treats only an exactly zero pivot as failure, so nearly singular
			// systems still return large values.
			if (!SLAE.SolveGauss(a, solution, 0.0))
				throw new Exception(
					C1Localizer.GetString("Incompatible data: No solution"));
		}

		/// <summary>
		/// Orthogonalizes a copy of the columns of a, so the caller's matrix is unchanged. pp packs
		/// an upper triangle row by row: the squared norm of column k, then its dot products with
		/// the later columns. x first holds the projections of b, then back substitution turns them
		/// into the coefficients.
		/// </summary>
		static bool SolveOrtho(int n, int m, double[,] a, double[] b, double[] x)
		{
			// SolveOrtho calculates values of x (stored in array x) by solving
			// the system of linear equations ax = b based on an orthogonal method.
			//
			// SolveOrtho returns true if a solution is
			// found.  False is returned if no solution is found.

			if ((n <= 0) || (m <= 0)) return false;

			double[] wrk = new double[n];
			double[,] A = new double[n, m];

			// columns of a
			double[] pp = new double[(m * (m + 1)) / 2];
			double t;
			int ind;
			bool status;

			for (int i = 0; i < n; i++)
			{
				for (int j = 0; j < m; j++)
				{
					A[i, j] = a[i, j];
				}
			}

			ind = -1;
			status = true;

			for (int k = 0; k < m; k++)
			{
				double sum = 0.0;
				for (int i = 0; i < n; i++)
				{
					wrk[i] = t = A[i, k];
					sum += t * t;
				}

				// Fails only when a column becomes exactly zero, meaning it depends linearly on
				// the earlier columns.
				if (sum == 0.0)
				{
					status = false;
					break;
				}
				pp[++ind] = sum;
				t = 0.0;

				for (int i = 0; i < n; i++)
				{
					// P[k] = Sum of wrk[i]*B[i]
					t += wrk[i] * b[i];
				}
				// x[k] = P[k]
				x[k] = t;
				for (int j = k + 1; j < m; j++)
				{
					t = 0.0;
					for (int i = 0; i < n; i++)
					{
						t += wrk[i] * A[i, j];
					}
					pp[++ind] = t;
					t /= sum;
					for (int i = 0; i < n; i++)
					{
						A[i, j] -= (wrk[i] * t);
					}
				}
			}
			if (status)
			{
				int y = m + 1;
				int z = m;

				while ((z = z - 1) >= 0)
				{
					int x1 = ind - z;
					double ss = x[z];

					for (int i = z + 1; i < m; i++)
					{
						ss -= pp[i + x1] * x[i];
					}
					x[z] = ss / pp[ind];
					ind = ind + z - y;
				}
			}
			return status;
		}

		static void ComputeStatistics(int np, int nt, double factor, double[] y, double[] solution, double[,] basis, double[] yfit, double[] Residuals, ref double StandardDeviation, ref double Variance, FitType Fit)
		{
			double ss = 0.0;

			for (int i = 0; i < np; i++)
			{
				yfit[i] = 0.0;
				for (int j = 0; j < nt; j++)
				{
					yfit[i] += solution[j] * basis[i, j];
				}

				// expo needs transformation
				if (Fit == FitType.Expo)
					yfit[i] = factor * System.Math.Exp(yfit[i]);
				else if (Fit == FitType.Power)
					yfit[i] = factor * System.Math.Exp(yfit[i]);

				// calculate deviation yts[i]
				// residual* yrs[i] = regression values*
				Residuals[i] = y[i] - yfit[i];
				// Store the Sum of Squared Residuals (SSR)
				ss += Residuals[i] * Residuals[i];
			}
			// Receives the plain sum of squared residuals, not divided by anything.
			Variance = ss;

			// if np == nt, error is 0;
			if (np == nt)
			{
				StandardDeviation = 0;
				return;
			}
			// Example: np = 5, nt = 3, SSR = 8 gives sqrt(8 / 2) = 2. When np == nt the fit passes
			// through every point, and the early return avoids dividing by zero.
			StandardDeviation = System.Math.Sqrt(ss / (double) (np - nt));	// Standard error of the y estimate		
		}

		public static void SolveLeastSquares(int np, double[] x, double[] y, int nt, double[] solution,
			FitType fit, bool zero)
		{
			double f = 0, t = 0;
			SolveLeastSquares(np, x, y, nt, solution, fit, null, null, ref f, ref t, zero, false);
		}

		public static void SolveLeastSquares(int np, double[] x, double[] y, int nt, double[] solution,
			FitType fit, double[] yfit, double[] residuals, ref double StandardDeviation, ref double Variance, bool zero, bool orto)
		{
			double factor = 0;

			// For Poly and Fourier these alias the caller's arrays. The transformed fits write to
			// new arrays instead.
			double[] xt = x, yt = y;

			if (fit == FitType.Expo || fit == FitType.Log || fit == FitType.Power)
			{
				// we need only two coefficients for these transformed fits
				nt = 2;
				xt = new double[np];
				yt = new double[np];

				switch (fit)
				{
					case FitType.Power:
						factor = PowerTransform(np, x, y, xt, yt);
						break;
					case FitType.Expo:
						factor = ExpoTransform(np, x, y, xt, yt);
						break;
					case FitType.Log:
						factor = LogTransform(np, x, y, xt, yt);
						break;
				}
			}

			if (zero && fit == FitType.Poly)
			{
				// With a fixed intercept, the caller stores the intercept in solution[0]. It must
				// be read here, before CreateBasis zeroes the solution. One term is dropped
				// because the basis then starts at x rather than at 1.
				factor = solution[0];
				nt--;
			}

			double[,] basis = new double[np, nt];
			CreateBasis(np, xt, yt, nt, solution, basis, fit, zero);

			// solve using either Ortho or the default Gauss
			if (orto)
			{
				if (!SolveOrtho(np, nt, basis, yt, solution))
					throw new Exception(C1Localizer.GetString("Incompatible data: No solution"));
			}
			else
			{
				NormalizeAndSolveGauss(np, nt, basis, yt, solution);
			}

			if (yfit != null && residuals != null)
			{
				ComputeStatistics(
					np,
					nt,
					factor,
					y,
					solution,
					basis,
					yfit,
					residuals,
					ref StandardDeviation,
					ref Variance,
					fit);
			}

			switch (fit)
			{
				case FitType.Expo:
					// Undoes the log transform and reapplies the sign. Example: solution[0] = ln 2
					// ≈ 0.693 with sign -1 gives C = -2.
					solution[0] = factor * System.Math.Exp(solution[0]);
					break;
				case FitType.Power:
					solution[0] = factor * System.Math.Exp(solution[0]);
					break;
				case FitType.Poly:
					if (zero)
					{
						// Shifts the fitted terms up one slot and puts the intercept back at index
						// 0, so the index equals the power. Example: intercept 5, fitted [2, 3]
						// becomes [5, 2, 3]. The shift covers the whole array, not just nt
						// entries.
						for (int i = solution.Length - 1; i > 0; i--)
							solution[i] = solution[i - 1];
						solution[0] = factor;
					}
					break;
			}
		}

		// Generates values using least squares line.
		// For use with line fit graph.  
		// Returns calculated scatter value.
		public static double Aproximate(FitType fit, double[] coeffs, double xvalue)
		{
			double yvalue = 0.0;

			switch (fit)
			{
				case FitType.Poly:
					double temp = 1.0;

					for (int nx = 0; nx < coeffs.Length; nx++)
					{
						if (nx > 0)
							temp *= xvalue;
						yvalue += coeffs[nx] * temp;
					}
					break;
				case FitType.Power:
					// coeffs[0] already includes the sign. Math.Pow returns NaN for a negative x
					// with a non-integer exponent.
					yvalue = coeffs[0] * System.Math.Pow(xvalue, coeffs[1]);
					break;
				case FitType.Expo:
					yvalue = coeffs[0] * System.Math.Exp(xvalue * coeffs[1]);
					break;
				case FitType.Log:
					// to avoid "Incompatible data: for log fit all X values must have the same sign"
					if (xvalue < 0)
						xvalue = -xvalue;

					yvalue = coeffs[0] * System.Math.Log(xvalue) + coeffs[1];
					break;
				case FitType.Fourier:
					yvalue = coeffs[0];
					for (int i = 1; i < coeffs.Length; i++)
					{
						int j = (i + 1) / 2;
						if ((i % 2) == 1)
							yvalue += coeffs[i] * System.Math.Cos(j * xvalue);
						else
							yvalue += coeffs[i] * System.Math.Sin(j * xvalue);
					}
					break;
			}
			return yvalue;
		}
	}

	internal class SLAE
	{
		// Solving system of linear algebraic equations
		// System is given in matrix as a[n,n+1]
		// x[n] are results 
		// Returns false if cannot solve system 
		// (matrix is complex or degenerate)
		public static bool SolveGauss(double[,] a, double[] x, double epsilon)
		{
			int n = a.GetLength(0);
			if (x.Length < n || a.GetLength(1) < n + 1)
				throw new ArgumentException();

			int i, j, k;
			double tmp, max;

			bool result = true;
			for (i = 0; i < n; i++)
			{
				// Choose row with max element
				k = i;
				// Partial pivoting: the row with the largest |a[j, i]| is used to limit rounding
				// growth. Columns left of i are already zero, so the swap starts at i.
				max = System.Math.Abs(a[i, i]);
				for (j = i + 1; j < n; j++)
					if (max < System.Math.Abs(a[j, i]))
					{
						max = System.Math.Abs(a[j, i]);
						k = j;
					}

				// If all elements are 0
				if (System.Math.Abs(max) > epsilon)
				{
					// replace i-th row with row with max element
					for (j = i; j <= n; j++)
					{
						tmp = a[i, j];
						a[i, j] = a[k, j];
						a[k, j] = tmp;
					}

					// subtract i-th row from all below rows 
					// to make 0 in things below in i-th column
					for (k = i + 1; k < n; k++)
					{
						tmp = a[k, i] / a[i, i];
						a[k, i] = 0;
						for (j = i + 1; j <= n; j++)
						{
							a[k, j] -= tmp * a[i, j];
						}
					}
				}
				else
				{
					// cannot find solution(there is at least one row with 0 columns)
					result = false;
					break;
				}
			}
			if (result)
			{
				// Calculate result
				for (i = n - 1; i >= 0; i--)
				{
					x[i] = a[i, n];
					for (j = i + 1; j < n; j++)
					{
						x[i] -= a[i, j] * x[j];
					}
					x[i] = x[i] / a[i, i];
				}
			}
			return result;
		}
	}	
}
