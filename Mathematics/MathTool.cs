using System;

namespace BeldeMex.Mathematics
{
    public class MathTool
    {
        /// <summary>
        /// 计算出f的倒数
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        public static float Reciprocal(float f)
        {
            // Reciprocal: infinity gives 0 and zero gives PositiveInfinity, so a perpendicular of
            // a vertical or horizontal line stays usable.
            if (float.IsInfinity(f))
            {
                return 0;
            }
            if (float.IsNaN(f))
            {
                return float.NaN;
            }
            if (f == float.Epsilon || f == 0)
            {
                return float.PositiveInfinity;
            }
            return 1 / f;
        }

        /// <summary>
        /// 计算出X1和X2坐标的中点坐标
        /// </summary>
        /// <param name="x1">X1点的坐标</param>
        /// <param name="x2">X2点的坐标</param>
        /// <returns></returns>
        public static float Center(float x1, float x2)
        {
            if (float.IsInfinity(x1) || float.IsInfinity(x2))
            {
                return float.PositiveInfinity;
            }

            return (x1 + x2) / 2;

        }

        /// <summary>
        /// 计算出两点之间的距离
        /// </summary>
        /// <param name="x1">X1点的坐标</param>
        /// <param name="y1">Y1点的坐标</param>
        /// <param name="x2">X2点的坐标</param> 
        /// <param name="y2">Y2点的坐标</param>
        /// <returns></returns>
        public static float Distance(float x1, float y1, float x2, float y2)
        {
            if (float.IsInfinity(x1) || float.IsInfinity(y1) || float.IsInfinity(x2) || float.IsInfinity(y2))
            {
                return float.PositiveInfinity;
            }
            return (float)Math.Sqrt(Math.Pow(x1 - x2, 2) + Math.Pow(y1 - y2, 2));
        }
        /// <summary>
        /// 计算出两点的斜率
        /// </summary>
        /// <param name="x1">X1点的坐标</param>
        /// <param name="y1">Y1点的坐标</param>
        /// <param name="x2">X2点的坐标</param>
        /// <param name="y2">Y2点的坐标</param>
        /// <returns></returns>
        public static float Slope(float x1, float y1, float x2, float y2)
        {
            // Equal X is checked first, so vertical lines always get PositiveInfinity.
            if (x1 == x2)
            {
                return float.PositiveInfinity;
            }
            if (float.IsInfinity(y2) || float.IsInfinity(y1))
            {
                if (float.IsInfinity(x1) || float.IsInfinity(x2))
                {
                    return 1;
                }
                return float.PositiveInfinity;
            }
            return (y2 - y1) / (x2 - x1);
        }
        //计算出两条直线的夹角
        public static float IncludedAngle(float k1, float k2)
        {
            // tan θ = (k2 - k1)/(1 + k1*k2), in degrees. For perpendicular lines (k1*k2 = -1) the
            // division is by zero and Atan gives ±90. A vertical line's slope is infinite, and the
            // formula's limit is taken for it: tan θ = -1/k2 or 1/k1, and 0 for two verticals.
            if (float.IsInfinity(k1) && float.IsInfinity(k2))
            {
                return 0;
            }
            if (float.IsInfinity(k1) || float.IsInfinity(k2))
            {
                return (float)(Math.Atan(float.IsInfinity(k1) ? -1 / k2 : 1 / k1) / Math.PI * 180);
            }
            return (float)(Math.Atan((k2 - k1) / (1 + k1 * k2)) / Math.PI * 180);
        }
        /// <summary>
        /// 求一元二次方程的解
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        public static float[] QuadraticEquation(float a,float b,float c)
        {
            // Negative discriminant gives null. A zero discriminant gives two equal roots. Here a
            // is never 0 when called from IntersectInLineAndRound.
            float deltaValue = b * b - 4 * a * c;
            if (deltaValue < 0) { return null; }
            float[] nValue = new float[2];
            nValue[0] = (float)(-b + Math.Sqrt(deltaValue)) / (2 * a);
            nValue[1] = (float)(-b - Math.Sqrt(deltaValue)) / (2 * a); 
            return nValue;
        }
    }
}
