/*
 * Extension helpers that evaluate a Bezier curve of any degree from a list of control points and
 * give its direction angle. Bezier weights each point by Bernstein(i, degree, t); BezierSlope
 * subtracts the two sub-curves without the first and without the last point; Radian and Angle turn
 * that vector into an angle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Util
{
    public static class BezierHelper
    {
        public static float Bernstein(int n, int m, float t)
        {
            // Argument order: n is the point index and m the degree, giving C(m, n) t^n
            // (1-t)^(m-n).
            return (float) (Binomial(n, m)*Math.Pow(t, n)*Math.Pow(1 - t, m - n));
        }

        private static int Binomial(int n, int m)
        {
            int numerator = 1, denominator = 1;
            for (int i = 0; i < n; ++i)
            {
                numerator *= m - i;
                denominator *= i + 1;
            }
            // Product form of C(m, n): Binomial(2, 4) = (4*3)/(1*2) = 6.
            return numerator/denominator;
        }

        public static Vector2 Bezier(this List<Vector2> points, float t)
        {
                
            Vector2 p = Vector2.zero;
            for (int i = 0; i < points.Count; ++i)
            {
                    p += Bernstein(i, points.Count - 1, t)*points[i];
            }
            return p;
        }

        public static float BezierSlope(this List<Vector2> points, float t)
        {
            // Needs at least two points; each range holds Count - 1 points.
            List<Vector2> ts = points.GetRange(0, points.Count - 1);
            List<Vector2> te = points.GetRange(1, points.Count - 1);
            //bezier 运动的轨迹方向
            Vector2 direction = te.Bezier(t) - ts.Bezier(t);
                
            return direction.Radian();
        }

        public static float Radian(this Vector2 v)
        {
            Vector2 vn = v/Mathf.Pow(Mathf.Pow(v.x, 2) + Mathf.Pow(v.y, 2), 0.5f);
            float radian = (float) Math.Asin(vn.y);
            if (vn.x < 0)
            {
                // Asin only spans -π/2 to π/2, so a negative x is mirrored into the left half:
                // (-1, 1) gives π - π/4 = 3π/4.
                radian = ((vn.y > 0) ? 1 : -1)*Mathf.PI - radian;
            }

            return radian;
        }

        public static float Angle(this Vector2 v)
        {
            return Radian(v)*180/Mathf.PI;
        }
    }
}
