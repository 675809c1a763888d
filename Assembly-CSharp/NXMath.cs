using UnityEngine;

public static class NXMath
{
	public static Vector3 Mul(Vector3 a, Vector3 b)
	{
		return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
	}

	public static Vector2 Mul(Vector2 a, Vector2 b)
	{
		return new Vector2(a.x * b.x, a.y * b.y);
	}

	public static Vector3 Div(Vector3 a, Vector3 b)
	{
		return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
	}

	public static Vector2 XZ(Vector3 v)
	{
		return new Vector2(v.x, v.z);
	}

	/// <summary>
	/// A box of w by h screen fractions, centred across the screen, its centre at centreY of the
	/// screen height.
	/// </summary>
	public static Rect generateSymmetricRect(float w, float h, float centreY)
	{
		float width = w * Screen.width;
		float height = h * Screen.height;
		return new Rect((Screen.width - width) * 0.5f, centreY * Screen.height - height * 0.5f, width, height);
	}

	/// <summary>
	/// Each weight over the sum of all weights.
	/// </summary>
	public static float[] ComputeNormalizedProbabilities(float[] weights)
	{
		float sum = 0.0f;
		for (int i = 0; i < weights.Length; i++)
			sum += weights[i];

		float[] normalized = new float[weights.Length];
		for (int i = 0; i < weights.Length; i++)
			normalized[i] = weights[i] / sum;
		return normalized;
	}

	/// <summary>
	/// Draws an index over the running sums of the normalized probabilities; an item with zero
	/// probability is never drawn.
	/// </summary>
	public static int ChooseItemBasedOnProbability(float[] normalized)
	{
		float r = Random.value;
		float runningSum = 0.0f;
		int lastNonZero = 0;
		for (int i = 0; i < normalized.Length; i++)
		{
			if (normalized[i] <= 0.0f)
				continue;
			runningSum += normalized[i];
			lastNonZero = i;
			if (r < runningSum)
				return i;
		}
		// Rounding can leave the sum just under r = 1.
		return lastNonZero;
	}
}
