/*
 * Produces smooth 3-D value noise. Each integer lattice point hashes to a fixed value in 0..1, and
 * GetNoise blends the eight corners around a point with smoothstep weights, so whole-number inputs
 * return that corner's value unchanged.
 */
using UnityEngine;

namespace Util
{
	/// <summary>
	/// Smooth value noise in 0..1.
	/// </summary>
	public static class Noise
	{
		static float Lattice(int x, int y, int z)
		{
			unchecked
			{
				int h = x * 374761393 + y * 668265263 + z * 1274126177;
				h = (h ^ (h >> 13)) * 1103515245;
				return ((h ^ (h >> 16)) & 0xffff) / 65535f;
			}
		}

		static float Smooth(float t)
		{
			// Smoothstep keeps 0 and 1 in place with zero slope. For example, 0.5 stays 0.5 and
			// 0.25 gives 0.15625.
			return t * t * (3 - 2 * t);
		}

		public static float GetNoise(float x, float y, float z)
		{
			int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y), z0 = Mathf.FloorToInt(z);
			float tx = Smooth(x - x0), ty = Smooth(y - y0), tz = Smooth(z - z0);
			float[] plane = new float[2];
			for (int k = 0; k < 2; k++)
			{
				float a = Mathf.Lerp(Lattice(x0, y0, z0 + k), Lattice(x0 + 1, y0, z0 + k), tx);
				float b = Mathf.Lerp(Lattice(x0, y0 + 1, z0 + k), Lattice(x0 + 1, y0 + 1, z0 + k), tx);
				plane[k] = Mathf.Lerp(a, b, ty);
			}
			return Mathf.Lerp(plane[0], plane[1], tz);
		}
	}
}
