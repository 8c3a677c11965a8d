/*
 * Fits curves by least squares and evaluates them. SolveLeastSquares first rewrites power,
 * exponential and logarithmic models as straight-line fits in log space, then builds a matrix of
 * basis-function values per point through CreateBasis. It solves for the coefficients with either
 * normal equations plus Gaussian elimination or column orthogonalization. When asked, it computes
 * fitted values and residuals, and it then maps the coefficients back to the model's own form.
 * Aproximate evaluates a model from that final coefficient layout.
 */
using System;

namespace C1.Chart
{
  internal class LeastSquaresMethod
  {
    #region Private Methods

    /// <summary>
    /// Columns are 1, x, x², ... or, when zero is set, x, x², x³, ... with no constant column; each
    /// later column is the previous one times x.
    /// </summary>
    private static void PolyCreateBasisFunctions(int np, int nt, double[] x, double[,] basis, bool zero)
    {
      for (int ip = 0; ip < np; ip++)
      {
        if (zero)
        {
          basis[ip, 0] = x[ip];
          if (nt > 1)
            basis[ip, 1] = x[ip] * x[ip];
        }
        else
        {
          basis[ip, 0] = 1.0;
          if (nt > 1)
            basis[ip, 1] = x[ip];
        }
        for (int it = 2; it < nt; it++)
          basis[ip, it] = x[ip] * basis[ip, it - 1];
      }
    }

    /// <summary>
    /// Columns are 1, cos x, sin x, cos 2x, sin 2x, ...; the harmonic is (it + 1) / 2, so it = 3
    /// gives cos 2x and it = 4 gives sin 2x.
    /// </summary>
    private static void FourierCreateBasisFunctions(int np, int nt, double[] x, double[,] basis)
    {
      for (int ip = 0; ip < np; ip++)
      {
        basis[ip, 0] = 1;
        if (nt > 1)
          basis[ip, 1] = Math.Cos(x[ip]);
        if (nt > 2)
          basis[ip, 2] = Math.Sin(x[ip]);
        for (int it = 3; it < nt; it++)
        {
          int n = (it + 1) / 2;
          if ((it % 2) == 1)
            basis[ip, it] = Math.Cos(n * x[ip]);
          else
            basis[ip, it] = Math.Sin(n * x[ip]);
        }
      }
    }

    /// <summary>
    /// Turns y = a·x^b into ln|y| = ln|a| + b·ln x. The sign of y[0] must hold for every y, and
    /// every x must be positive, or it throws. The returned sign becomes the factor applied later.
    /// </summary>
    private static double PowerTransform(int np, double[] x, double[] y, double[] xt, double[] yt)
    {
      double signy = (y[0] < 0) ? -1 : +1;
      for (int ip = 0; ip < np; ip++)
      {
        if (x[ip] <= 0.0)
          throw new Exception(BELVIVAN.Chart.Resources.BELVIVAN_FlexChart.MathUtilsExceptions.XNegative);

        var yy = signy * y[ip];
        if (yy <= 0.0)
          throw new Exception(BELVIVAN.Chart.Resources.BELVIVAN_FlexChart.MathUtilsExceptions.YMultipleSigns);

        xt[ip] = Math.Log(x[ip]);
        yt[ip] = Math.Log(yy);
      }

      return signy;
    }

    private static void PowerCreateBasisFunctions(int np, double[] x, double[,] basis)
    {
      for (int ip = 0; ip < np; ip++)
      {
        basis[ip, 0] = 1;
        basis[ip, 1] = x[ip];
      }
    }

    /// <summary>
    /// Turns y = a·e^(bx) into ln|y| = ln|a| + b·x. x is copied unchanged, and every y must share
    /// y[0]'s sign.
    /// </summary>
    private static double ExpoTransform(int np, double[] x, double[] y, double[] xt, double[] yt)
    {
      for (int ip = 0; ip < np; ip++)
        xt[ip] = x[ip];

      double signy = (y[0] < 0) ? -1 : +1;
      for (int ip = 0; ip < np; ip++)
      {
        double yy = signy * y[ip];
        if (yy <= 0.0)
          throw new Exception(BELVIVAN.Chart.Resources.BELVIVAN_FlexChart.MathUtilsExceptions.ExpoYMultipleSigns);

        yt[ip] = Math.Log(yy);
      }

      return signy;
    }

    private static void ExpoCreateBasisFunctions(int np, double[] x, double[,] Basis)
    {
      for (int ip = 0; ip < np; ip++)
      {
        Basis[ip, 0] = 1.0;
        Basis[ip, 1] = x[ip];
      }
    }

    /// <summary>
    /// Turns the model into y = c0·ln|x| + c1. y is copied unchanged, and every x must share x[0]'s
    /// sign.
    /// </summary>
    private static double LogTransform(int np, double[] x, double[] y, double[] xt, double[] yt)
    {
      for (int ip = 0; ip < np; ip++)
        yt[ip] = y[ip];

      double signx = (x[0] < 0) ? -1 : +1;
      for (int ip = 0; ip < np; ip++)
      {
        double xx = signx * x[ip];
        if (xx <= 0.0)
          throw new Exception(BELVIVAN.Chart.Resources.BELVIVAN_FlexChart.MathUtilsExceptions.LogYMultipleSigns);

        xt[ip] = Math.Log(xx);
      }

      return signx;
    }

    /// <summary>
    /// The log column comes first and the constant second, so solution[0] is the slope on ln x.
    /// </summary>
    private static void LogCreateBasisFunctions(int np, double[] x, double[,] basis)
    {
      for (int ip = 0; ip < np; ip++)
      {
        basis[ip, 0] = x[ip];
        basis[ip, 1] = 1.0;
      }
    }

    /// <summary>
    /// Rejects fewer than 2 points, fewer than 1 term or more terms than points, and zeroes the
    /// first nt solution entries before the basis is filled.
    /// </summary>
    private static void CreateBasis(int np, double[] x, double[] y, int nt, double[] solution,
      double[,] basis, FitType fit, bool zero)
    {
      if (np < 2)
        throw new Exception(BELVIVAN.Chart.Resources.BELVIVAN_FlexChart.MathUtilsExceptions.TooFewPoints);

      if (nt < 1)
        throw new Exception(BELVIVAN.Chart.Resources.BELVIVAN_FlexChart.MathUtilsExceptions.TooFewCoefficients);

      if (nt > np)
        throw new Exception(BELVIVAN.Chart.Resources.BELVIVAN_FlexChart.MathUtilsExceptions.FewerPointsThanTerms);

      for (int it = 0; it < nt; it++)
        solution[it] = 0;

      // A linear fit uses one column through the origin or two columns otherwise, whatever nt was
      // passed.
      if (fit == FitType.Linear)
        nt = zero ? 1 : 2;

      switch (fit)
      {
        case FitType.Linear:
        case FitType.Polynom:
          PolyCreateBasisFunctions(np, nt, x, basis, zero);
          break;
        case FitType.Power:
          PowerCreateBasisFunctions(np, x, basis);
          break;
        case FitType.Exponent:
          ExpoCreateBasisFunctions(np, x, basis);
          break;
        case FitType.Logarithmic:
          LogCreateBasisFunctions(np, x, basis);
          break;
        case FitType.Fourier:
          FourierCreateBasisFunctions(np, nt, x, basis);
          break;
      }
    }

    /// <summary>
    /// Builds the symmetric matrix BᵀB in the first nt columns, filling both halves from one pass,
    /// with Bᵀy in the last column as the right-hand side.
    /// </summary>
    private static void ComputeNormalEquations(int np, int nt, double[,] basis, double[] y, double[,] a)
    {
      double sum;
      for (int it = 0; it < nt; it++)
      {
        sum = 0;
        for (int ip = 0; ip < np; ip++)
          sum += y[ip] * basis[ip, it];
        a[it, nt] = sum;

        for (int it2 = it; it2 < nt; it2++)
        {
          sum = 0;
          for (int ip = 0; ip < np; ip++)
            sum += basis[ip, it2] * basis[ip, it];

          a[it2, it] = sum;
          a[it, it2] = sum;
        }
      }
    }

    private static bool NormalizeAndSolveGauss(int np, int nt, double[,] basis, double[] y, double[] solution)
    {
      double[,] a = new double[nt, nt + 1];
      ComputeNormalEquations(np, nt, basis, y, a);
      return SolveGauss(a, solution);
    }

    /// <summary>
    /// Gaussian elimination with partial pivoting on an augmented n × (n + 1) matrix, which is
    /// changed in place.
    /// </summary>
    private static bool SolveGauss(double[,] a, double[] x, double epsilon = 0)
    {
      int n = a.GetLength(0);
      if (x.Length < n || a.GetLength(1) < n + 1)
        throw new Exception(BELVIVAN.Chart.Resources.BELVIVAN_FlexChart.MathUtilsExceptions.MatrixDimension);

      int i;

      int k, j;
      double amax, xt;
      bool returnValue = true;
      for (j = 0; j < n; j++)
      {
        k = j;
        amax = Math.Abs(a[j, j]);
        // Picks the row with the largest magnitude in column j; swapping from column j onward is
        // enough because earlier columns are already zero below the diagonal.
        for (i = j + 1; i < n; i++)
        {
          if (amax < Math.Abs(a[i, j]))
          {
            amax = Math.Abs(a[i,j]);
            k = i;
          }
        }

        // With the default epsilon of 0, only an exact zero pivot stops the solve; x is then left
        // untouched and false is returned.
        if (Math.Abs(amax) > epsilon)
        {
          for (i = j; i <= n; i++)
          {
            xt = a[j, i];
            a[j, i] = a[k, i];
            a[k, i] = xt;
          }
          for (k = j + 1; k < n; k++)
          {
            xt = a[k, j] / a[j, j];
            a[k, j] = 0;
            for (i = j + 1; i <= n; i++)
              a[k, i] -= xt * a[j, i];
          }
        }
        else
        {
          returnValue = false;
          break;
        }
      }

      if (returnValue)
      {
        // Back substitution from the last unknown upward.
        for (j = n-1; j >= 0; j--)
        {
          x[j] = a[j, n];
          for (i = j + 1; i < n; i++)
            x[j] -= a[j, i] * x[i];
          
          x[j] = x[j] / a[j,j];
        }
      }
      return returnValue;
    }

    /// <summary>
    /// Least squares by Gram-Schmidt on a copy of the columns, so the caller's matrix is not
    /// changed. Each column j becomes q_j, orthogonal to earlier ones; x[j] first holds q_j·b. The
    /// upper-triangular system R·x = h is stored in atrix and solved from the bottom.
    /// </summary>
    private static bool SolveOrtho(int n, int m, double[,] a, double[] b, double[] x) 
    {
      if (n <= 0 || m <= 0)
      {
        return false;
      }

      double[] xb = new double[n];
      double[,] amat = new double[n, m];
      // Packed row by row: each row starts with d = |q_j|² on the diagonal and is followed by
      // q_j·a_k for the later columns, so m columns need m(m + 1) / 2 slots.
      double[] atrix = new double[m * (m + 1) / 2];
      bool returnValue = true;
      for (int i = 0; i < n; i++)
      {
        for (int j = 0; j < m; j++)
        {
          amat[i, j] = a[i, j];
        }
      }
      int ic = -1;
      for (int j = 0; j < m; j++)
      {
        double d = 0;
        for (int i = 0; i < n; i++)
        {
          double h = xb[i] = amat[i, j];
          d += h * h;
        }
        // A column with zero norm, for example a repeated or all-zero basis column, ends the solve
        // with false.
        if (d == 0)
        {
          returnValue = false;
          break;
        }
        atrix[++ic] = d;
        {
          double h = 0;
          for (int i = 0; i < n; i++)
          {
            h += xb[i] * b[i];
          }
          x[j] = h;
        }
        for (int jr = j + 1; jr < m; jr++)
        {
          double h = 0;
          for (int i = 0; i < n; i++)
          {
            h += xb[i] * amat[i, jr];
          }
          atrix[++ic] = h;
          h /= d;
          for (int i = 0; i < n; i++)
          {
            // Removes the q_j component from each later column, keeping all later columns
            // orthogonal to q_j.
            amat[i, jr] -= xb[i] * h;
          }
        }
      }
      if (returnValue)
      {
        // ic starts at the diagonal of the last row. Row i's entry for column j sits at j + (ic -
        // i). Stepping back by m + 1 - i lands on the previous row's diagonal, because row i - 1
        // holds m - i + 1 entries.
        int icp = m + 1;
        for (int i = m; --i >= 0;)
        {
          int base_ = ic - i;
          double sum = x[i];
          for (int j = i + 1; j < m; j++)
          {
            sum -= atrix[j + base_] * x[j];
          }
          x[i] = sum / atrix[ic];
          ic += i - icp;
        }
      }
      return returnValue;
    }

    /// <summary>
    /// Fitted values come from the basis times the solution; power and exponential fits are mapped
    /// back through factor·e^(...), so residuals are measured against the original y.
    /// </summary>
    private static void ComputeStatistics(int np, int nt, double factor,
      double[] y, double[] solution, double[,] basis, double[] yfit, double[] Residuals, ref double StandardDeviation, ref double Variance,
      FitType Fit)
    {
      double Sum2 = 0;
      for (int ip = 0; ip < np; ip++)
      {
        yfit[ip] = 0;
        for (int it = 0; it < nt; it++)
          yfit[ip] += solution[it] * basis[ip, it];

        switch (Fit)
        {
          case FitType.Exponent:
            yfit[ip] = factor * Math.Exp(yfit[ip]);
            break;
          case FitType.Power:
            yfit[ip] = factor * Math.Exp(yfit[ip]);
            break;
        }

        Residuals[ip] = y[ip] - yfit[ip];
        Sum2 += Residuals[ip] * Residuals[ip];
      }

      // The Variance parameter receives the plain sum of squared residuals. The standard deviation
      // divides it by the degrees of freedom np - nt and is 0 when the fit has no spare points.
      Variance = Sum2;
      if (np == nt)
        StandardDeviation = 0;
      else
        StandardDeviation = Math.Sqrt(Sum2 / (np - nt));
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Any exception, such as a sign or too-few-points error from the helpers, becomes a false
    /// result; no statistics are computed.
    /// </summary>
    public static bool SolveLeastSquares(int np, double[] x, double[] y, int nt, double[] solution, FitType fit, bool zero)
    {
      double StDev = 0;
      double MSE = 0;
      try
      {
        return SolveLeastSquares(np, x, y, nt, solution, fit, null, null, ref StDev, ref MSE, zero, false);
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// The Fourier term count is taken from nt. Exponential, logarithmic and power fits always use
    /// 2 terms on transformed copies of the data, and factor carries the sign from the transform.
    /// </summary>
    public static bool SolveLeastSquares(int np, double[] x, double[] y, int nt, double[] solution, FitType fit, double[] yfit,
      double[] residuals, ref double StandardDeviation, ref double Variance, bool zero, bool orto)
    {
      double factor = 0;
      double[] xfit = x;
      double[] yfitold = y;

      // the Fit functions are a little different, so we pre-process some things first
      switch (fit) 
      {
        case FitType.Exponent:
          nt = 2;
          xfit = new double[np];
          yfitold = new double[np];
          factor = ExpoTransform(np, x, y, xfit, yfitold);
          break;
        case FitType.Logarithmic:
          nt = 2;
          xfit = new double[np];
          yfitold = new double[np];
          factor = LogTransform(np, x, y, xfit, yfitold);
          break;
        case FitType.Power:
          nt = 2;
          xfit = new double[np];
          yfitold = new double[np];
          factor = PowerTransform(np, x, y, xfit, yfitold);
          break;
      }

      if (fit == FitType.Linear) {
        nt = 2;
      } 

      // factor is read here because CreateBasis clears solution; the value passed in solution[0]
      // is put back as the constant term after the solve.
      if (zero && (fit==FitType.Polynom || fit==FitType.Linear))
      {
        factor = solution[0];
        nt--;
      }

      // so we only need to ever create basis functions that work from np to nt terms
      double[,] basis = new double[np, nt];
      CreateBasis(np, xfit, yfitold, nt, solution, basis, fit, zero);

      bool OK;
      if (orto)
        OK = SolveOrtho(np, nt, basis, yfitold, solution);
      else
        OK = NormalizeAndSolveGauss(np, nt, basis, yfitold, solution);

      if (!OK)
        return false;

      // Statistics need both output arrays; otherwise StandardDeviation and Variance are left as
      // passed.
      if ((yfit != null) && (residuals != null))
        ComputeStatistics(np, nt, factor, y, solution, basis, yfit, residuals, ref StandardDeviation, ref Variance, fit);

      // do solution post-processing
      switch (fit)
      {
        case FitType.Power:
          solution[0] = factor * Math.Exp(solution[0]);
          break;
        case FitType.Exponent:
          solution[0] = factor * Math.Exp(solution[0]);
          break;
        case FitType.Logarithmic:
          // Converts y = c0·ln|x| + c1 into y = c0·ln(x·k) with k = sign·e^(c1/c0); for positive
          // x, c0·ln(x·k) = c0·ln x + c1, which is what Aproximate evaluates.
          solution[1] = factor * Math.Exp(solution[1] / solution[0]);
          break;
        case FitType.Linear:
        case FitType.Polynom:
          if (zero)
          {
            // Shifts the fitted coefficients up one slot to make room for the constant term at
            // index 0.
            for (int i = solution.Length-1; i > 0; i--)
              solution[i] = solution[i - 1];
            solution[0] = factor;
          }
          break;
      }
      return true;
    }

    /// <summary>
    /// Evaluates the fitted model at xvalue, using the coefficient layout SolveLeastSquares leaves
    /// after its post-processing.
    /// </summary>
    public static double Aproximate(FitType fit, double[] coeffs, double xvalue)
    {
      double yvalue = 0;
      switch (fit)
      {
        case FitType.Linear:
        case FitType.Polynom:
          double pow = 1.0;

          // Ascending powers: coefficients [1, 2, 3] at x = 2 give 1 + 2·2 + 3·4 = 17.
          for (int i = 0; i < coeffs.Length; ++i)
          {
            if (i > 0)
              pow *= xvalue;

            yvalue += coeffs[i] * pow;
          }
          break;
        case FitType.Power:
          yvalue = coeffs[0] * Math.Pow(xvalue, coeffs[1]);
          break;
        case FitType.Exponent:
          yvalue = coeffs[0] * Math.Exp(xvalue * coeffs[1]);
          break;
        case FitType.Logarithmic:
          yvalue = coeffs[0] * Math.Log(xvalue * coeffs[1]);
          break;
        // Uses the same term order as the Fourier basis: constant, then cos and sin pairs with
        // rising harmonic.
        case FitType.Fourier:
          {
            yvalue = coeffs[0];
            for (int i = 1; i < coeffs.Length; i++)
            {
              int n = (i + 1) / 2;
              if ((i % 2) == 1)
                yvalue += coeffs[i]*Math.Cos(n * xvalue);
              else
                yvalue += coeffs[i]*Math.Sin(n * xvalue);
            }
          }
          break;
      }

      return yvalue;
    }

    #endregion
  }
}
