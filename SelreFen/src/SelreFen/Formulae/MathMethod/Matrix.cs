using System;

namespace SelreFen.Formulae.MathMethod
{
    public static class Matrix
    {
        /// <summary>
        /// Least-squares solution of left·x = right (rows ≥ columns) through the normal equations
        /// (leftᵀ·left)·x = leftᵀ·right, solved by Gaussian elimination with partial pivoting. With as
        /// many rows as columns it is the exact solution. False when the system is singular; result
        /// is then left as it was.
        /// </summary>
        public static bool ResolveOverdeterminedEquations(double[,] left, double[] right, ref double[] result)
        {
            int rows = left.GetLength(0);
            int n = left.GetLength(1);
            double[,] a = new double[n, n + 1];
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    for (int k = 0; k < rows; k++)
                        a[i, j] += left[k, i] * left[k, j];
                }
                for (int k = 0; k < rows; k++)
                    a[i, n] += left[k, i] * right[k];
            }
            for (int col = 0; col < n; col++)
            {
                int pivot = col;
                for (int r = col + 1; r < n; r++)
                {
                    if (Math.Abs(a[r, col]) > Math.Abs(a[pivot, col]))
                        pivot = r;
                }
                if (Math.Abs(a[pivot, col]) < 1e-300)
                    return false;
                for (int j = col; j <= n; j++)
                {
                    double t = a[col, j];
                    a[col, j] = a[pivot, j];
                    a[pivot, j] = t;
                }
                for (int r = 0; r < n; r++)
                {
                    if (r == col)
                        continue;
                    double f = a[r, col] / a[col, col];
                    for (int j = col; j <= n; j++)
                        a[r, j] -= f * a[col, j];
                }
            }
            double[] x = new double[n];
            for (int i = 0; i < n; i++)
            {
                x[i] = a[i, n] / a[i, i];
                if (double.IsNaN(x[i]) || double.IsInfinity(x[i]))
                    return false;
            }
            result = x;
            return true;
        }
    }
}
