// Part of the Unity stand-in: the float maths helpers that the code calls.
namespace UnityEngine
{
    public static class Mathf
    {
        public static float Floor(float f)
        {
            return (float)System.Math.Floor(f);
        }

        public static int CeilToInt(float f)
        {
            return (int)System.Math.Ceiling(f);
        }

        public static float Clamp01(float value)
        {
            if (value < 0f) return 0f;
            if (value > 1f) return 1f;
            return value;
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        public static float Min(float a, float b)
        {
            return a < b ? a : b;
        }

        public static int Min(int a, int b)
        {
            return a < b ? a : b;
        }

        public static float Max(float a, float b)
        {
            return a > b ? a : b;
        }

        public static int Max(int a, int b)
        {
            return a > b ? a : b;
        }

        public static float Abs(float f)
        {
            return System.Math.Abs(f);
        }

        public static int Abs(int value)
        {
            return System.Math.Abs(value);
        }

        public static float Repeat(float t, float length)
        {
            float r = t - Floor(t / length) * length;
            if (r < 0f) r = 0f;
            if (r > length) r = length;
            return r;
        }
    }
}
