using System;
using UnityEngine;

/// <summary>
/// Curves for t in 0..1. Most map 0 to 0 and 1 to 1, but Back and Elastic leave that range partway
/// through.
/// </summary>
public static class Easing
{
	public static float Linear(float t)
	{
		return t;
	}

	public static float EaseInQuad(float t)
	{
		return t * t;
	}

	public static float EaseOutQuad(float t)
	{
		// This equals 2t - t², so t=1 gives exactly 1.
		return -t * (t - 2f);
	}

	public static float EaseInOutQuad(float t)
	{
		// The input is doubled so each half reuses the one-sided curve. t=0.5 takes the second
		// branch and returns 0.5, so the halves join.
		if ((t *= 2f) < 1f)
		{
			return 0.5f * t * t;
		}

		t -= 1f;
		return -0.5f * (t * (t - 2f) - 1f);
	}

	public static float EaseInCubic(float t)
	{
		return t * t * t;
	}

	public static float EaseOutCubic(float t)
	{
		t -= 1f;
		return t * t * t + 1f;
	}

	public static float EaseInOutCubic(float t)
	{
		if ((t *= 2f) < 1f)
		{
			return 0.5f * t * t * t;
		}

		t -= 2f;
		return 0.5f * (t * t * t + 2f);
	}

	public static float EaseInQuart(float t)
	{
		return t * t * t * t;
	}

	public static float EaseOutQuart(float t)
	{
		t -= 1f;
		return -(t * t * t * t - 1f);
	}

	public static float EaseInOutQuart(float t)
	{
		if ((t *= 2f) < 1f)
		{
			return 0.5f * t * t * t * t;
		}

		t -= 2f;
		return -0.5f * (t * t * t * t - 2f);
	}

	public static float EaseInQuint(float t)
	{
		return t * t * t * t * t;
	}

	public static float EaseOutQuint(float t)
	{
		t -= 1f;
		return t * t * t * t * t + 1f;
	}

	public static float EaseInOutQuint(float t)
	{
		if ((t *= 2f) < 1f)
		{
			return 0.5f * t * t * t * t * t;
		}

		t -= 2f;
		return 0.5f * (t * t * t * t * t + 2f);
	}

	public static float EaseInSine(float t)
	{
		return 0f - Mathf.Cos(t * ((float)Math.PI / 2f)) + 1f;
	}

	public static float EaseOutSine(float t)
	{
		return Mathf.Sin(t * ((float)Math.PI / 2f));
	}

	public static float EaseInOutSine(float t)
	{
		return -0.5f * (Mathf.Cos((float)Math.PI * t) - 1f);
	}

	public static float EaseInExpo(float t)
	{
		// Pow alone would give 2^-10 ≈ 0.001 at t=0, so zero is returned directly. The t=1 case in
		// the next method is special-cased for the same reason.
		return (!(t == 0f)) ? Mathf.Pow(2f, 10f * (t - 1f)) : 0f;
	}

	public static float EaseOutExpo(float t)
	{
		return (t != 1f) ? (0f - Mathf.Pow(2f, -10f * t) + 1f) : 1f;
	}

	public static float EaseInOutExpo(float t)
	{
		return (t == 0f) ? 0f : ((t == 1f) ? 1f : (((t *= 2f) < 1f) ? (0.5f * Mathf.Pow(2f, 10f * (t - 1f))) : (0.5f * (0f - Mathf.Pow(2f, -10f * (t -= 1f)) + 2f))));
	}

	public static float EaseInCirc(float t)
	{
		// Inputs outside -1..1 make the square-root argument negative and return NaN.
		return 0f - (Mathf.Sqrt(1f - t * t) - 1f);
	}

	public static float EaseOutCirc(float t)
	{
		// The subtraction runs before the second read of t, so this is sqrt(1 - (t-1)²).
		return Mathf.Sqrt(1f - (t -= 1f) * t);
	}

	public static float EaseInOutCirc(float t)
	{
		if ((t *= 2f) < 1f)
		{
			return -0.5f * (Mathf.Sqrt(1f - t * t) - 1f);
		}

		t -= 2f;
		return 0.5f * (Mathf.Sqrt(1f - t * t) + 1f);
	}

	public static float EaseInElastic(float t)
	{
		if (t == 0f)
		{
			return 0f;
		}

		if (t == 1f)
		{
			return 1f;
		}

		t -= 1f;
		// The period is 0.3. The -0.25 shifts the sine a quarter cycle, so at t=1 the formula
		// gives 1 even without the special case.
		return 0f - (Mathf.Pow(2f, 10f * t) * Mathf.Sin(((t / 0.3f) - 0.25f) * ((float)Math.PI * 2f)));
	}

	public static float EaseOutElastic(float t)
	{
		return (t == 0f) ? 0f : ((t == 1f) ? 1f : (Mathf.Pow(2f, -10f * t) * Mathf.Sin(((t / 0.3f) - 0.25f) * ((float)Math.PI * 2f)) + 1f));
	}

	public static float EaseInOutElastic(float t)
	{
		if (t == 0f)
		{
			return 0f;
		}

		if ((t *= 2f) == 2f)
		{
			return 1f;
		}

		if (t < 1f)
		{
			t -= 1f;
			// The period is 0.45, 1.5 times the one-sided curves, because each half covers only
			// half the input.
			return -0.5f * (Mathf.Pow(2f, 10f * t) * Mathf.Sin((t / 0.45000002f - 0.25f) * ((float)Math.PI * 2f)));
		}

		t -= 1f;
		return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t / 0.45000002f - 0.25f) * ((float)Math.PI * 2f)) * 0.5f + 1f;
	}

	public static float EaseInBack(float t)
	{
		// The value 1.70158 makes the curve dip about 10% below zero before it rises.
		float overshoot = 1.70158f;
		return t * t * ((overshoot + 1f) * t - overshoot);
	}

	public static float EaseOutBack(float t)
	{
		float overshoot = 1.70158f;
		return (t = t - 1f) * t * ((overshoot + 1f) * t + overshoot) + 1f;
	}

	public static float EaseInOutBack(float t)
	{
		float overshoot = 1.70158f;
		if ((t *= 2f) < 1f)
		{
			// The assignment inside the expression runs first, so the later read uses the scaled
			// value, about 2.595.
			return 0.5f * (t * t * (((overshoot *= 1.525f) + 1f) * t - overshoot));
		}

		t -= 2f;
		overshoot *= 1.525f;
		return 0.5f * (t * t * ((overshoot + 1f) * t + overshoot) + 2f);
	}

	public static float EaseInBounce(float t)
	{
		return 1f - EaseOutBounce(1f - t);
	}

	public static float EaseOutBounce(float t)
	{
		// Breakpoints sit at 4/11, 8/11 and 10/11. The factor 121/16 = 7.5625 makes the first arc
		// reach 1 exactly at 4/11.
		if (t < 4f / 11f)
		{
			return 121f / 16f * t * t;
		}

		if (t < 0.72727275f)
		{
			t -= 6f / 11f;
			return 121f / 16f * t * t + 0.75f;
		}

		if (t < 0.90909094f)
		{
			t -= 9f / 11f;
			return 121f / 16f * t * t + 0.9375f;
		}

		t -= 21f / 22f;
		return 121f / 16f * t * t + 63f / 64f;
	}

	public static float EaseInOutBounce(float t)
	{
		if (t < 0.5f)
		{
			return EaseInBounce(t * 2f) * 0.5f;
		}

		return EaseOutBounce(t * 2f - 1f) * 0.5f + 0.5f;
	}

	/// <summary>
	/// Entries are addressed by position, so inserting or reordering shifts every later index.
	/// </summary>
	public static Func<float, float>[] Functions = new Func<float, float>[31]
	{
		Linear,
		EaseInQuad,
		EaseOutQuad,
		EaseInOutQuad,
		EaseInCubic,
		EaseOutCubic,
		EaseInOutCubic,
		EaseInQuart,
		EaseOutQuart,
		EaseInOutQuart,
		EaseInQuint,
		EaseOutQuint,
		EaseInOutQuint,
		EaseInSine,
		EaseOutSine,
		EaseInOutSine,
		EaseInExpo,
		EaseOutExpo,
		EaseInOutExpo,
		EaseInCirc,
		EaseOutCirc,
		EaseInOutCirc,
		EaseInElastic,
		EaseOutElastic,
		EaseInOutElastic,
		EaseInBack,
		EaseOutBack,
		EaseInOutBack,
		EaseInBounce,
		EaseOutBounce,
		EaseInOutBounce
	};
}
