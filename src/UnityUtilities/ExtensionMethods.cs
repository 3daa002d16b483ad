/*
 * Float comparison helpers; because float.Equals treats NaN as equal to NaN, the OrEquals variants
 * return true when both values are NaN, unlike the plain operators.
 */
namespace UnityUtilities
{
    public static class ExtensionMethods
    {
        public static bool GreaterThan(this float self, float obj)
        {
            return self > obj && !self.Equals (obj);
        }

        public static bool GreaterThanOrEquals(this float self, float obj)
        {
            return self > obj || self.Equals (obj);
        }

        public static bool LessThan(this float self, float obj)
        {
            return self < obj && !self.Equals (obj);
        }

        public static bool LessThanOrEquals(this float self, float obj)
        {
            return self < obj || self.Equals (obj);
        }
    }
}
