/*
 * Easing curves in the (time, start, change, duration) form run from about start at time 0 toward
 * start + change at time == duration, each shaping the path between; DampedSine is the exception
 * and takes an amplitude and a time instead. In, Out and InOut variants share one formula family,
 * and every OutIn variant runs the Out curve over the first half with half the change, then the In
 * curve from the midpoint. GetEasingFunction maps an EasingType to one of these as an
 * EasingFunction delegate, which the tween classes call on every evaluation.
 */
using System;
using UnityEngine;

namespace App.Easing2
{
	public static class EasingLookup
	{
		public static float LinearEase(float time, float start, float change, float duration)
		{
			// Straight interpolation: start 10, change 20, duration 2 and time 1 give 20 * 1 / 2 +
			// 10 = 20.
			return change * time / duration + start;
		}

		public static float QuadraticIn(float time, float start, float change, float duration)
		{
			// Time is normalized to 0..1 first; e.g. time 0.5 of duration 1 gives start + 0.25 of
			// the change.
			time /= duration;
			return change * time * time + start;
		}

		public static float QuadraticOut(float time, float start, float change, float duration)
		{
			time /= duration;
			// -t(t - 2) mirrors t², so halfway (t = 0.5) already gives 0.75 of the change and t =
			// 1 gives all of it.
			return (0f - change) * time * (time - 2f) + start;
		}

		public static float QuadraticInOut(float time, float start, float change, float duration)
		{
			// Time is scaled to 0..2 so each half covers half the change; at the midpoint the
			// second branch gives -c/2 * (0 * -2 - 1) = c/2, matching the end of the first branch.
			time /= duration / 2f;
			if (time < 1f)
			{
				return change / 2f * time * time + start;
			}
			time -= 1f;
			return (0f - change) / 2f * (time * (time - 2f) - 1f) + start;
		}

		public static float QuadraticOutIn(float time, float start, float change, float duration)
		{
			// Below the midpoint the Out curve runs at double speed over half the change; after
			// it, time is rewound by duration so d/2 maps to 0 and the In curve starts from start
			// + change/2. Every OutIn below splits the same way.
			if (time < duration / 2f)
			{
				return QuadraticOut(time * 2f, start, change / 2f, duration);
			}
			return QuadraticIn(time * 2f - duration, start + change / 2f, change / 2f, duration);
		}

		public static float CubicIn(float time, float start, float change, float duration)
		{
			time /= duration;
			return change * time * time * time + start;
		}

		public static float CubicOut(float time, float start, float change, float duration)
		{
			time /= duration;
			// Shifting t onto -1..0 makes t³ + 1 rise from 0 to 1 while slowing down toward the
			// end.
			time -= 1f;
			return change * (time * time * time + 1f) + start;
		}

		public static float CubicInOut(float time, float start, float change, float duration)
		{
			time /= duration / 2f;
			if (time < 1f)
			{
				return change / 2f * time * time * time + start;
			}
			// Subtracting 2 puts the second half on -1..0; at time == duration, t = 0 and c/2 * (0
			// + 2) gives start + change.
			time -= 2f;
			return change / 2f * (time * time * time + 2f) + start;
		}

		public static float CubicOutIn(float time, float start, float change, float duration)
		{
			if (time < duration / 2f)
			{
				return CubicOut(time * 2f, start, change / 2f, duration);
			}
			return CubicIn(time * 2f - duration, start + change / 2f, change / 2f, duration);
		}

		public static float QuarticIn(float time, float start, float change, float duration)
		{
			time /= duration;
			return change * time * time * time * time + start;
		}

		public static float QuarticOut(float time, float start, float change, float duration)
		{
			time /= duration;
			time -= 1f;
			// With t on -1..0, -(t⁴ - 1) rises from 0 to 1; halfway, t = -0.5 gives 1 - 0.0625 =
			// 0.9375 of the change.
			return (0f - change) * (time * time * time * time - 1f) + start;
		}

		public static float QuarticInOut(float time, float start, float change, float duration)
		{
			time /= duration / 2f;
			if (time < 1f)
			{
				return change / 2f * time * time * time * time + start;
			}
			time -= 2f;
			// The second half runs t from -1 to 0: at -1, -c/2 * (1 - 2) = c/2, and at 0 it
			// reaches c.
			return (0f - change) / 2f * (time * time * time * time - 2f) + start;
		}

		public static float QuarticOutIn(float time, float start, float change, float duration)
		{
			if (time < duration / 2f)
			{
				return QuarticOut(time * 2f, start, change / 2f, duration);
			}
			return QuarticIn(time * 2f - duration, start + change / 2f, change / 2f, duration);
		}

		public static float QuinticIn(float time, float start, float change, float duration)
		{
			time /= duration;
			return change * time * time * time * time * time + start;
		}

		public static float QuinticOut(float time, float start, float change, float duration)
		{
			time /= duration;
			time -= 1f;
			return change * (time * time * time * time * time + 1f) + start;
		}

		public static float QuinticInOut(float time, float start, float change, float duration)
		{
			time /= duration / 2f;
			if (time < 1f)
			{
				return change / 2f * time * time * time * time * time + start;
			}
			time -= 2f;
			return change / 2f * (time * time * time * time * time + 2f) + start;
		}

		public static float QuinticOutIn(float time, float start, float change, float duration)
		{
			if (time < duration / 2f)
			{
				return QuinticOut(time * 2f, start, change / 2f, duration);
			}
			return QuinticIn(time * 2f - duration, start + change / 2f, change / 2f, duration);
		}

		public static float SinusoidalIn(float time, float start, float change, float duration)
		{
			// As the cosine falls from 1 to 0 over the duration, -c * cos + c climbs from 0 to
			// about c.
			return (0f - change) * Mathf.Cos(time / duration * ((float)Math.PI / 2f)) + change + start;
		}

		public static float SinusoidalOut(float time, float start, float change, float duration)
		{
			return change * Mathf.Sin(time / duration * ((float)Math.PI / 2f)) + start;
		}

		public static float SinusoidalInOut(float time, float start, float change, float duration)
		{
			// Half a cosine period spans the whole duration, so at time d/2 the cosine is 0 and
			// the result is start + change/2.
			return (0f - change) / 2f * (Mathf.Cos((float)Math.PI * time / duration) - 1f) + start;
		}

		public static float SinusoidalOutIn(float time, float start, float change, float duration)
		{
			if (time < duration / 2f)
			{
				return SinusoidalOut(time * 2f, start, change / 2f, duration);
			}
			return SinusoidalIn(time * 2f - duration, start + change / 2f, change / 2f, duration);
		}

		public static float ExponentialIn(float time, float start, float change, float duration)
		{
			// At time 0 this gives start + change * 2^-10 (about 0.001 of the change), not exactly
			// start; at time == duration it is start + change.
			return change * Mathf.Pow(2f, 10f * (time / duration - 1f)) + start;
		}

		public static float ExponentialOut(float time, float start, float change, float duration)
		{
			// The mirror of ExponentialIn: at time == duration it only reaches start + change * (1
			// - 2^-10).
			return change * (0f - Mathf.Pow(2f, -10f * time / duration) + 1f) + start;
		}

		public static float ExponentialInOut(float time, float start, float change, float duration)
		{
			// Scaled to 0..2; both branches give c/2 at the midpoint, since 2^0 = 1 and -2^0 + 2 =
			// 1.
			time /= duration / 2f;
			if (time < 1f)
			{
				return change / 2f * Mathf.Pow(2f, 10f * (time - 1f)) + start;
			}
			time -= 1f;
			return change / 2f * (0f - Mathf.Pow(2f, -10f * time) + 2f) + start;
		}

		public static float ExponentialOutIn(float time, float start, float change, float duration)
		{
			if (time < duration / 2f)
			{
				return ExponentialOut(time * 2f, start, change / 2f, duration);
			}
			return ExponentialIn(time * 2f - duration, start + change / 2f, change / 2f, duration);
		}

		public static float CircularIn(float time, float start, float change, float duration)
		{
			time /= duration;
			// Follows a quarter circle; for time outside 0..duration, 1 - t² turns negative and
			// Mathf.Sqrt returns NaN.
			return (0f - change) * (Mathf.Sqrt(1f - time * time) - 1f) + start;
		}

		public static float CircularOut(float time, float start, float change, float duration)
		{
			time /= duration;
			time -= 1f;
			return change * Mathf.Sqrt(1f - time * time) + start;
		}

		public static float CircularInOut(float time, float start, float change, float duration)
		{
			time /= duration / 2f;
			if (time < 1f)
			{
				return (0f - change) / 2f * (Mathf.Sqrt(1f - time * time) - 1f) + start;
			}
			time -= 2f;
			// t - 2 runs -1..0 in the second half, so sqrt(1 - t²) + 1 goes from 1 to 2, giving
			// c/2 to c.
			return change / 2f * (Mathf.Sqrt(1f - time * time) + 1f) + start;
		}

		public static float CircularOutIn(float time, float start, float change, float duration)
		{
			if (time < duration / 2f)
			{
				return CircularOut(time * 2f, start, change / 2f, duration);
			}
			return CircularIn(time * 2f - duration, start + change / 2f, change / 2f, duration);
		}

		/// <summary>
		/// Unlike the other curves this returns an oscillating offset rather than an eased
		/// position: exactly 0 at time 0 and 1, otherwise a sine with period 0.3 shrinking as
		/// 2^(-10 time).
		/// </summary>
		public static float DampedSine(float amplitude, float time)
		{
			float num = 9f;
			if (time == 0f)
			{
				return 0f;
			}
			if (time == 1f)
			{
				return 0f;
			}
			float num2 = 0.3f;
			// Asin(0) is 0, so this phase shift is 0 and the sine starts from zero.
			num = num2 / ((float)Math.PI * 2f) * Mathf.Asin(0f);
			return amplitude * Mathf.Pow(2f, -10f * time) * Mathf.Sin((time * 1f - num) * ((float)Math.PI * 2f) / num2);
		}

		public static float Spring(float time, float start, float change, float duration)
		{
			// Progress is clamped to 0..1, so later times hold at start + change; the sine wobbles
			// faster as t grows, (1 - t)^2.2 damps it to zero, and the 1 + 1.2(1 - t) factor lifts
			// early values: at t = 0.5 the result is about 1.05 of the change.
			float value = time / duration;
			value = Mathf.Clamp01(value);
			value = (Mathf.Sin(value * (float)Math.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 2.2f) + value) * (1f + 1.2f * (1f - value));
			return start + change * value;
		}

		public static float ElasticIn(float time, float start, float change, float duration)
		{
			// Amplitude 0 is below the size of any nonzero change, so the core always takes the
			// amplitude = change branch; the period is 0.3 of the duration.
			return ElasticInCore(time, start, change, duration, 0f, duration * 0.3f);
		}

		public static float ElasticInCore(float time, float start, float change, float duration, float amplitude, float period)
		{
			// Time 0 or zero change returns start, and time == duration returns start + change
			// exactly, skipping the oscillation formula.
			if (time == 0f)
			{
				return start;
			}
			if (change == 0f)
			{
				return start;
			}
			time /= duration;
			if (time == 1f)
			{
				return start + change;
			}
			float num;
			// A too-small amplitude is replaced by change with a quarter-period phase; otherwise
			// amplitude >= |change| keeps change / amplitude within -1..1 for Asin.
			if (amplitude < Mathf.Abs(change))
			{
				amplitude = change;
				num = period / 4f;
			}
			else
			{
				num = period / ((float)Math.PI * 2f) * Mathf.Asin(change / amplitude);
			}
			float num2 = amplitude;
			float num3 = 2f;
			float num4 = 10f;
			// t - 1 runs -1..0, so 2^(10(t - 1)) grows from 2^-10 to 1 and the swing builds toward
			// the end; as t nears 0 the sine argument nears -π/2, and the negated result nears
			// start + change.
			float num5 = time - 1f;
			time = num5;
			return 0f - num2 * Mathf.Pow(num3, num4 * num5) * Mathf.Sin((time * duration - num) * ((float)Math.PI * 2f) / period) + start;
		}

		public static float ElasticOut(float time, float start, float change, float duration)
		{
			return ElasticOutCore(time, start, change, duration, 0f, duration * 0.3f);
		}

		public static float ElasticOutCore(float time, float start, float change, float duration, float amplitude, float period)
		{
			if (time == 0f)
			{
				return start;
			}
			if (change == 0f)
			{
				return start;
			}
			time /= duration;
			if (time == 1f)
			{
				return start + change;
			}
			float num;
			if (amplitude < Mathf.Abs(change))
			{
				amplitude = change;
				num = period / 4f;
			}
			else
			{
				num = period / ((float)Math.PI * 2f) * Mathf.Asin(change / amplitude);
			}
			// Here the envelope 2^(-10t) decays, so the swing is largest near the start and
			// settles onto start + change.
			return amplitude * Mathf.Pow(2f, -10f * time) * Mathf.Sin((time * duration - num) * ((float)Math.PI * 2f) / period) + change + start;
		}

		public static float ElasticInOut(float time, float start, float change, float duration)
		{
			// The period is 0.3 * 1.5 = 0.45 of the duration, longer than the other elastic
			// shortcuts.
			return ElasticInOutCore(time, start, change, duration, 0f, duration * 0.3f * 1.5f);
		}

		public static float ElasticInOutCore(float time, float start, float change, float duration, float amplitude, float period)
		{
			if (time == 0f)
			{
				return start;
			}
			if (change == 0f)
			{
				return start;
			}
			// Time is scaled to 0..2, so the exact-end check compares with 2; the first half uses
			// the rising envelope at weight -0.5, and the second half the decaying one added to
			// start + change.
			time /= duration / 2f;
			if (time == 2f)
			{
				return start + change;
			}
			float num;
			if (amplitude < Mathf.Abs(change))
			{
				amplitude = change;
				num = period / 4f;
			}
			else
			{
				num = period / ((float)Math.PI * 2f) * Mathf.Asin(change / amplitude);
			}
			if (time < 1f)
			{
				float num2 = -0.5f;
				float num3 = amplitude;
				float num4 = 2f;
				float num5 = 10f;
				float num6 = time - 1f;
				time = num6;
				return num2 * (num3 * Mathf.Pow(num4, num5 * num6) * Mathf.Sin((time * duration - num) * ((float)Math.PI * 2f) / period)) + start;
			}
			float num7 = amplitude;
			float num8 = 2f;
			float num9 = -10f;
			float num10 = time - 1f;
			time = num10;
			return num7 * Mathf.Pow(num8, num9 * num10) * Mathf.Sin((time * duration - num) * ((float)Math.PI * 2f) / period) * 0.5f + change + start;
		}

		public static float ElasticOutIn(float time, float start, float change, float duration)
		{
			return ElasticOutInCore(time, start, change, duration, 0f, duration * 0.3f);
		}

		public static float ElasticOutInCore(float time, float start, float change, float duration, float amplitude, float period)
		{
			if (time < duration / 2f)
			{
				return ElasticOutCore(time * 2f, start, change / 2f, duration, amplitude, period);
			}
			return ElasticInCore(time * 2f - duration, start + change / 2f, change / 2f, duration, amplitude, period);
		}

		public static float BackIn(float time, float start, float change, float duration)
		{
			// Every Back shortcut passes the same overshoot, 1.70158; larger values swing further
			// past the ends.
			return BackInCore(time, start, change, duration, 1.70158f);
		}

		public static float BackInCore(float time, float start, float change, float duration, float overshoot)
		{
			float num = change;
			float num2 = time / duration;
			time = num2;
			// t²((s + 1)t - s) dips below zero before rising to 1 at t = 1; with s = 1.70158 and t
			// = 0.2 it is 0.04 * -1.161 ≈ -0.046 of the change.
			return num * num2 * time * ((overshoot + 1f) * time - overshoot) + start;
		}

		public static float BackOut(float time, float start, float change, float duration)
		{
			return BackOutCore(time, start, change, duration, 1.70158f);
		}

		public static float BackOutCore(float time, float start, float change, float duration, float overshoot)
		{
			float num = change;
			float num2 = time / duration - 1f;
			time = num2;
			// t runs -1..0, so the curve passes start + change before settling back; at t = 0 the
			// bracket is exactly 1.
			return num * (num2 * time * ((overshoot + 1f) * time + overshoot) + 1f) + start;
		}

		public static float BackInOut(float time, float start, float change, float duration)
		{
			return BackInOutCore(time, start, change, duration, 1.70158f);
		}

		public static float BackInOutCore(float time, float start, float change, float duration, float overshoot)
		{
			// Both halves scale the overshoot by 1.525 and reassign the parameter, so both terms
			// of each formula use the larger value; the second half shifts t by 2 onto -1..0.
			if ((time /= duration / 2f) < 1f)
			{
				float num = change / 2f;
				float num2 = time * time;
				float num3 = overshoot * 1.525f;
				overshoot = num3;
				return num * (num2 * ((num3 + 1f) * time - overshoot)) + start;
			}
			float num4 = change / 2f;
			float num5 = time - 2f;
			time = num5;
			float num6 = num5 * time;
			float num7 = overshoot * 1.525f;
			overshoot = num7;
			return num4 * (num6 * ((num7 + 1f) * time + overshoot) + 2f) + start;
		}

		public static float BackOutIn(float time, float start, float change, float duration)
		{
			return BackOutInCore(time, start, change, duration, 1.70158f);
		}

		public static float BackOutInCore(float time, float start, float change, float duration, float overshoot)
		{
			if (time < duration / 2f)
			{
				return BackOutCore(time * 2f, start, change / 2f, duration, overshoot);
			}
			return BackInCore(time * 2f - duration, start + change / 2f, change / 2f, duration, overshoot);
		}

		public static float BounceIn(float time, float start, float change, float duration)
		{
			// Runs BounceOut backward in time and flips it, so the bounces come at the start;
			// BounceOut gets start 0 and start is added here.
			return change - BounceOut(duration - time, 0f, change, duration) + start;
		}

		public static float BounceOut(float time, float start, float change, float duration)
		{
			// Normalized time is split at 4/11, 8/11 and 10/11; 7.5625 * (4/11)² = 1, so the first
			// arc ends on the full change, and each later parabola touches 1 at its edges and dips
			// to 0.75, 0.9375 and 0.984375.
			if ((time /= duration) < 0.36363637f)
			{
				return change * (7.5625f * time * time) + start;
			}
			if (time < 0.72727275f)
			{
				float num = change;
				float num2 = 7.5625f;
				float num3 = time - 0.54545456f;
				time = num3;
				return num * (num2 * num3 * time + 0.75f) + start;
			}
			if (time < 0.90909094f)
			{
				float num4 = change;
				float num5 = 7.5625f;
				float num6 = time - 0.8181818f;
				time = num6;
				return num4 * (num5 * num6 * time + 0.9375f) + start;
			}
			float num7 = change;
			float num8 = 7.5625f;
			float num9 = time - 0.95454544f;
			time = num9;
			return num7 * (num8 * num9 * time + 0.984375f) + start;
		}

		public static float BounceInOut(float time, float start, float change, float duration)
		{
			if (time < duration / 2f)
			{
				// Unlike the other InOut curves, each half runs with start 0 and the full change,
				// then is halved, and start (plus change/2 in the second half) is added afterward.
				return BounceIn(time * 2f, 0f, change, duration) * 0.5f + start;
			}
			return BounceOut(time * 2f - duration, 0f, change, duration) * 0.5f + change * 0.5f + start;
		}

		public static float BounceOutIn(float time, float start, float change, float duration)
		{
			if (time < duration / 2f)
			{
				return BounceOut(time * 2f, start, change / 2f, duration);
			}
			return BounceIn(time * 2f - duration, start + change / 2f, change / 2f, duration);
		}

		/// <summary>
		/// Any EasingType not listed, including values outside the enum, falls back to LinearEase.
		/// </summary>
		public static App.Easing.EasingFunction GetEasingFunction(x.Game.EasingType type)
		{
			switch (type)
			{
			case x.Game.EasingType.BackIn:
				return BackIn;
			case x.Game.EasingType.BackInOut:
				return BackInOut;
			case x.Game.EasingType.BackOut:
				return BackOut;
			case x.Game.EasingType.BackOutIn:
				return BackOutIn;
			case x.Game.EasingType.BounceIn:
				return BounceIn;
			case x.Game.EasingType.BounceInOut:
				return BounceInOut;
			case x.Game.EasingType.BounceOut:
				return BounceOut;
			case x.Game.EasingType.BounceOutIn:
				return BounceOutIn;
			case x.Game.EasingType.CircularIn:
				return CircularIn;
			case x.Game.EasingType.CircularInOut:
				return CircularInOut;
			case x.Game.EasingType.CircularOut:
				return CircularOut;
			case x.Game.EasingType.CircularOutIn:
				return CircularOutIn;
			case x.Game.EasingType.CubicIn:
				return CubicIn;
			case x.Game.EasingType.CubicInOut:
				return CubicInOut;
			case x.Game.EasingType.CubicOut:
				return CubicOut;
			case x.Game.EasingType.CubicOutIn:
				return CubicOutIn;
			case x.Game.EasingType.ElasticIn:
				return ElasticIn;
			case x.Game.EasingType.ElasticInOut:
				return ElasticInOut;
			case x.Game.EasingType.ElasticOut:
				return ElasticOut;
			case x.Game.EasingType.ElasticOutIn:
				return ElasticOutIn;
			case x.Game.EasingType.ExponentialIn:
				return ExponentialIn;
			case x.Game.EasingType.ExponentialInOut:
				return ExponentialInOut;
			case x.Game.EasingType.ExponentialOut:
				return ExponentialOut;
			case x.Game.EasingType.ExponentialOutIn:
				return ExponentialOutIn;
			case x.Game.EasingType.Linear:
				return LinearEase;
			case x.Game.EasingType.QuadraticIn:
				return QuadraticIn;
			case x.Game.EasingType.QuadraticInOut:
				return QuadraticInOut;
			case x.Game.EasingType.QuadraticOut:
				return QuadraticOut;
			case x.Game.EasingType.QuadraticOutIn:
				return QuadraticOutIn;
			case x.Game.EasingType.QuarticIn:
				return QuarticIn;
			case x.Game.EasingType.QuarticInOut:
				return QuarticInOut;
			case x.Game.EasingType.QuarticOut:
				return QuarticOut;
			case x.Game.EasingType.QuarticOutIn:
				return QuarticOutIn;
			case x.Game.EasingType.QuinticIn:
				return QuinticIn;
			case x.Game.EasingType.QuinticInOut:
				return QuinticInOut;
			case x.Game.EasingType.QuinticOut:
				return QuinticOut;
			case x.Game.EasingType.QuinticOutIn:
				return QuinticOutIn;
			case x.Game.EasingType.SinusoidalIn:
				return SinusoidalIn;
			case x.Game.EasingType.SinusoidalInOut:
				return SinusoidalInOut;
			case x.Game.EasingType.SinusoidalOut:
				return SinusoidalOut;
			case x.Game.EasingType.SinusoidalOutIn:
				return SinusoidalOutIn;
			case x.Game.EasingType.Spring:
				return Spring;
			default:
				return LinearEase;
			}
		}
	}
}
