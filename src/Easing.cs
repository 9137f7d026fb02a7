using System;
using UnityEngine;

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
		return -t * (t - 2f);
	}

	public static float EaseInOutQuad(float t)
	{
		if ((t *= 2f) < 1f)
		{
			return 0.5f * t * t;
		}

		float num = -0.5f;
		float num2 = t - 1f;
		t = num2;
		return num * (num2 * (t - 2f) - 1f);
	}

	public static float EaseInCubic(float t)
	{
		return t * t * t;
	}

	public static float EaseOutCubic(float t)
	{
		float num = t - 1f;
		t = num;
		return num * t * t + 1f;
	}

	public static float EaseInOutCubic(float t)
	{
		if ((t *= 2f) < 1f)
		{
			return 0.5f * t * t * t;
		}

		float num = 0.5f;
		float num2 = t - 2f;
		t = num2;
		return num * (num2 * t * t + 2f);
	}

	public static float EaseInQuart(float t)
	{
		return t * t * t * t;
	}

	public static float EaseOutQuart(float t)
	{
		float num = t - 1f;
		t = num;
		return -(num * t * t * t - 1f);
	}

	public static float EaseInOutQuart(float t)
	{
		if ((t *= 2f) < 1f)
		{
			return 0.5f * t * t * t * t;
		}

		float num = -0.5f;
		float num2 = t - 2f;
		t = num2;
		return num * (num2 * t * t * t - 2f);
	}

	public static float EaseInQuint(float t)
	{
		return t * t * t * t * t;
	}

	public static float EaseOutQuint(float t)
	{
		float num = t - 1f;
		t = num;
		return num * t * t * t * t + 1f;
	}

	public static float EaseInOutQuint(float t)
	{
		if ((t *= 2f) < 1f)
		{
			return 0.5f * t * t * t * t * t;
		}

		float num = 0.5f;
		float num2 = t - 2f;
		t = num2;
		return num * (num2 * t * t * t * t + 2f);
	}

	public static float EaseInSine(float t)
	{
		return 0f - UnityEngine.Mathf.Cos(t * ((float)Math.PI / 2f)) + 1f;
	}

	public static float EaseOutSine(float t)
	{
		return UnityEngine.Mathf.Sin(t * ((float)Math.PI / 2f));
	}

	public static float EaseInOutSine(float t)
	{
		return -0.5f * (UnityEngine.Mathf.Cos((float)Math.PI * t) - 1f);
	}

	public static float EaseInExpo(float t)
	{
		return (!(t == 0f)) ? UnityEngine.Mathf.Pow(2f, 10f * (t - 1f)) : 0f;
	}

	public static float EaseOutExpo(float t)
	{
		return (t != 1f) ? (0f - UnityEngine.Mathf.Pow(2f, -10f * t) + 1f) : 1f;
	}

	public static float EaseInOutExpo(float t)
	{
		return (t == 0f) ? 0f : ((t == 1f) ? 1f : (((t *= 2f) < 1f) ? (0.5f * UnityEngine.Mathf.Pow(2f, 10f * (t - 1f))) : (0.5f * (0f - UnityEngine.Mathf.Pow(2f, -10f * (t -= 1f)) + 2f))));
	}

	public static float EaseInCirc(float t)
	{
		return 0f - (UnityEngine.Mathf.Sqrt(1f - t * t) - 1f);
	}

	public static float EaseOutCirc(float t)
	{
		return UnityEngine.Mathf.Sqrt(1f - (t -= 1f) * t);
	}

	public static float EaseInOutCirc(float t)
	{
		if ((t *= 2f) < 1f)
		{
			return -0.5f * (UnityEngine.Mathf.Sqrt(1f - t * t) - 1f);
		}

		float num = 0.5f;
		float num2 = 1f;
		float num3 = t - 2f;
		t = num3;
		return num * (UnityEngine.Mathf.Sqrt(num2 - num3 * t) + 1f);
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

		float num = 2f;
		float num2 = 10f;
		float num3 = t - 1f;
		t = num3;
		return 0f - (UnityEngine.Mathf.Pow(num, num2 * num3) * UnityEngine.Mathf.Sin(((t / 0.3f) - 0.25f) * ((float)Math.PI * 2f)));
	}

	public static float EaseOutElastic(float t)
	{
		return (t == 0f) ? 0f : ((t == 1f) ? 1f : (UnityEngine.Mathf.Pow(2f, -10f * t) * UnityEngine.Mathf.Sin(((t / 0.3f) - 0.25f) * ((float)Math.PI * 2f)) + 1f));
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
			float num = 0.45000002f;
			float num3 = -0.5f;
			float num4 = 2f;
			float num5 = 10f;
			t = (t -= 1f);
			return num3 * (UnityEngine.Mathf.Pow(num4, num5 * t) * UnityEngine.Mathf.Sin((t / num - 0.25f) * ((float)Math.PI * 2f)));
		}

		float num6 = 0.45000002f;
		float num8 = 2f;
		float num9 = -10f;
		float num10 = t - 1f;
		t = num10;
		return UnityEngine.Mathf.Pow(num8, num9 * num10) * UnityEngine.Mathf.Sin((t / num6 - 0.25f) * ((float)Math.PI * 2f)) * 0.5f + 1f;
	}

	public static float EaseInBack(float t)
	{
		float num = 1.70158f;
		return t * t * ((num + 1f) * t - num);
	}

	public static float EaseOutBack(float t)
	{
		float num = 1.70158f;
		return (t = t - 1f) * t * ((num + 1f) * t + num) + 1f;
	}

	public static float EaseInOutBack(float t)
	{
		float num = 1.70158f;
		if ((t *= 2f) < 1f)
		{
			return 0.5f * (t * t * (((num *= 1.525f) + 1f) * t - num));
		}

		float num2 = 0.5f;
		float num3 = t - 2f;
		t = num3;
		float num4 = num3 * t;
		float num5 = (num *= 1.525f);
		return num2 * (num4 * (((num = num5) + 1f) * t + num5) + 2f);
	}

	public static float EaseInBounce(float t)
	{
		return 1f - EaseOutBounce(1f - t);
	}

	public static float EaseOutBounce(float t)
	{
		if (t < 4f / 11f)
		{
			return 121f / 16f * t * t;
		}

		if (t < 0.72727275f)
		{
			float num = 121f / 16f;
			float num2 = t - 6f / 11f;
			t = num2;
			return num * num2 * t + 0.75f;
		}

		if (t < 0.90909094f)
		{
			float num3 = 121f / 16f;
			float num4 = t - 9f / 11f;
			t = num4;
			return num3 * num4 * t + 0.9375f;
		}

		float num5 = 121f / 16f;
		float num6 = t - 21f / 22f;
		t = num6;
		return num5 * num6 * t + 63f / 64f;
	}

	public static float EaseInOutBounce(float t)
	{
		if (t < 0.5f)
		{
			return EaseInBounce(t * 2f) * 0.5f;
		}

		return EaseOutBounce(t * 2f - 1f) * 0.5f + 0.5f;
	}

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
