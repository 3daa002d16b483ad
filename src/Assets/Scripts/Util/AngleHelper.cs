/*
 * Converts a distance and an angle in radians to offsets, X = distance·cos and Y = distance·sin.
 * For example, distance 2 at angle 0 gives (2, 0).
 */
using System;

namespace Assets.Scripts.Util
{
    public class AngleHelper
    {
        public double X;
        public double Y;

        private AngleHelper()
        { }

        public static AngleHelper DeltaXYFromAngle(double Distance, double Angle)
        {
            AngleHelper ah = new AngleHelper();

            ah.X = Distance * Math.Cos(Angle);
            ah.Y = Distance * Math.Sin(Angle);

            return ah;
        }
    }
}
