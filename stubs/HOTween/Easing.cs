// Replacement for the HOTween tweening plug-in's enums (EaseType, LoopType, PathType) and the ease formulas, shared with DOTween.
using System;

namespace Holoville.HOTween
{
	/// <summary>Linear, then In/Out/InOut for each family; DG.Tweening.Ease has the same order.</summary>
	public enum EaseType
	{
		Linear,
		EaseInSine, EaseOutSine, EaseInOutSine,
		EaseInQuad, EaseOutQuad, EaseInOutQuad,
		EaseInCubic, EaseOutCubic, EaseInOutCubic,
		EaseInQuart, EaseOutQuart, EaseInOutQuart,
		EaseInQuint, EaseOutQuint, EaseInOutQuint,
		EaseInExpo, EaseOutExpo, EaseInOutExpo,
		EaseInCirc, EaseOutCirc, EaseInOutCirc,
		EaseInElastic, EaseOutElastic, EaseInOutElastic,
		EaseInBack, EaseOutBack, EaseInOutBack,
		EaseInBounce, EaseOutBounce, EaseInOutBounce
	}

	public enum LoopType
	{
		Restart,
		Yoyo
	}

	public enum PathType
	{
		Linear,
		Curved
	}

	/// <summary>The ease curves on a time fraction t in [0, 1]; Out and InOut are mirrors of In.</summary>
	internal static class Easing
	{
		/// <summary>kind: an EaseType (or DG.Tweening.Ease) value; amplitude: Back overshoot or Elastic amplitude (0 = default);
		/// period: Elastic period as a fraction of the duration (0 = default).</summary>
		internal static float Evaluate(int kind, float t, float amplitude, float period)
		{
			if (t <= 0) return 0;
			if (t >= 1) return 1;
			if (kind <= 0) return t;
			int family = (kind - 1) / 3, mode = (kind - 1) % 3;
			if (mode == 0) return In(family, t, amplitude, period);
			if (mode == 1) return 1 - In(family, 1 - t, amplitude, period);
			return t < 0.5f ? In(family, 2 * t, amplitude, period) / 2 : 1 - In(family, 2 - 2 * t, amplitude, period) / 2;
		}

		static float In(int family, float t, float amplitude, float period)
		{
			switch (family)
			{
				case 0: return 1 - (float)Math.Cos(t * Math.PI / 2);
				case 1: return t * t;
				case 2: return t * t * t;
				case 3: return t * t * t * t;
				case 4: return t * t * t * t * t;
				case 5: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
				case 6: return 1 - (float)Math.Sqrt(Math.Max(0, 1 - t * t));
				case 7:
				{
					if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
					double p = period > 0 ? period : 0.3, a = amplitude, s;
					if (a < 1)
					{
						a = 1;
						s = p / 4;
					}
					else s = p / (2 * Math.PI) * Math.Asin(1 / a);
					return (float)(-a * Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1 - s) * 2 * Math.PI / p));
				}
				case 8:
				{
					float s = amplitude > 0 ? amplitude : 1.70158f;
					return t * t * ((s + 1) * t - s);
				}
				default: return 1 - OutBounce(1 - t);
			}
		}

		static float OutBounce(float t)
		{
			const float n = 7.5625f, d = 2.75f;
			if (t < 1 / d) return n * t * t;
			if (t < 2 / d) return n * (t -= 1.5f / d) * t + 0.75f;
			if (t < 2.5f / d) return n * (t -= 2.25f / d) * t + 0.9375f;
			return n * (t -= 2.625f / d) * t + 0.984375f;
		}
	}
}
