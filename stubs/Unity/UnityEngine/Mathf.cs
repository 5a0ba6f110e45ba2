// Stand-in for the Unity engine (UnityEngine.Mathf): float math helpers.
using System;

namespace UnityEngine
{
  public struct Mathf
  {
    public const float PI = (float)Math.PI;
    public const float Infinity = float.PositiveInfinity;
    public const float Deg2Rad = PI / 180f;
    public const float Rad2Deg = 180f / PI;

    public static float Sin (float f) { return (float)Math.Sin (f); }
    public static float Cos (float f) { return (float)Math.Cos (f); }
    public static float Tan (float f) { return (float)Math.Tan (f); }
    public static float Asin (float f) { return (float)Math.Asin (f); }
    public static float Acos (float f) { return (float)Math.Acos (f); }
    public static float Atan2 (float y, float x) { return (float)Math.Atan2 (y, x); }
    public static float Sqrt (float f) { return (float)Math.Sqrt (f); }
    public static float Abs (float f) { return Math.Abs (f); }
    public static float Min (float a, float b) { return a < b ? a : b; }
    public static float Max (float a, float b) { return a > b ? a : b; }
    public static int Max (int a, int b) { return a > b ? a : b; }

    public static float Pow (float f, float p) { return (float)Math.Pow (f, p); }
    public static float Floor (float f) { return (float)Math.Floor (f); }

    public static float Clamp (float value, float min, float max)
    {
      if (value < min) return min;
      if (value > max) return max;
      return value;
    }

    public static int Clamp (int value, int min, int max)
    {
      if (value < min) return min;
      if (value > max) return max;
      return value;
    }

    public static float Clamp01 (float value) { return Clamp (value, 0f, 1f); }
    public static float Lerp (float from, float to, float t) { return from + (to - from) * Clamp01 (t); }

    /// <summary>
    /// Unity clamps this result to the range 0 to length; this stub returns it unclamped.
    /// </summary>
    public static float Repeat (float t, float length) { return t - Floor (t / length) * length; }

    public static float SmoothDamp (float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed)
    {
      return SmoothDamp (current, target, ref currentVelocity, smoothTime, maxSpeed, Time.deltaTime);
    }

    public static float SmoothDamp (float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
    {
      smoothTime = Max (0.0001f, smoothTime);
      float num = 2f / smoothTime;
      float num2 = num * deltaTime;
      float num3 = 1f / (1f + num2 + 0.48f * num2 * num2 + 0.235f * num2 * num2 * num2);
      float num4 = current - target;
      float num5 = target;
      float max = maxSpeed * smoothTime;
      num4 = Clamp (num4, -max, max);
      target = current - num4;
      float num6 = (currentVelocity + num * num4) * deltaTime;
      currentVelocity = (currentVelocity - num * num6) * num3;
      float num7 = target + (num4 + num6) * num3;
      if (num5 - current > 0f == num7 > num5)
      {
        num7 = num5;
        currentVelocity = (num7 - num5) / Max (deltaTime, 0.0001f);
      }
      return num7;
    }
  }
}
