// Stand-in for Unity's Mathf and Random (Unity does not run here): only the members the game calls.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public static float Abs(float value) { return Math.Abs(value); }
		public static int Abs(int value) { return Math.Abs(value); }
		public static int Min(int a, int b) { return Math.Min(a, b); }

		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : (value > max ? max : value);
		}

		public static int Clamp(int value, int min, int max)
		{
			return value < min ? min : (value > max ? max : value);
		}

		public static float Clamp01(float value)
		{
			return Clamp(value, 0f, 1f);
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}
	}

	// Seeded the same way at every EngineLoop.Reset, so runs repeat.
	public static class Random
	{
		private static System.Random generator = new System.Random(0);

		internal static void Reset()
		{
			generator = new System.Random(0);
		}

		// Max exclusive for ints (as Unity).
		public static int Range(int min, int max)
		{
			return max <= min ? min : generator.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (float)generator.NextDouble() * (max - min);
		}
	}
}
