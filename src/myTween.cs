/*
 * Easing curves from start to end as value runs from 0 to 1. Only easeSpring clamps value; the
 * others extrapolate outside that range.
 */
using UnityEngine;

public static class myTween {
	public static Vector3 easeSpring (Vector3 start, Vector3 end, float value) {
		value = Mathf.Clamp01 (value);
		// Overshoots, then settles. Value 0.5 gives (0.797 × 0.25 + 0.5) × 1.5 ≈ 1.05 of the way,
		// and value 1 gives exactly end.
		value = (Mathf.Sin (value * Mathf.PI * (0.4f + 1.5f * value * value * value)) * Mathf.Pow (1 - value, 2) + value) * (1 + (1 * (1 - value)));
		return start + (end - start) * value;
	}

	public static float easeSpring (float start, float end, float value) {
		value = Mathf.Clamp01 (value);
		value = (Mathf.Sin (value * Mathf.PI * (0.4f + 1.5f * value * value * value)) * Mathf.Pow (1 - value, 2) + value) * (1 + (1 * (1 - value)));
		return start + (end - start) * value;
	}

	public static Vector3 easeOutQuad (Vector3 start, Vector3 end, float value) {
		end -= start;
		// Decelerates: value 0.5 is 0.75 of the way.
		return -end * value * (value - 2) + start;
	}

	public static Vector3 easePulse (Vector3 start, float magnitude, float value) {
		// Two sine cycles around start that shrink to nothing by value 1; the result equals start
		// at values 0, 0.5 and 1.
		return start + magnitude * start * Mathf.Sin (4 * value * Mathf.PI) * (1 - value);
	}

	public static Vector3 easeInBack (Vector3 start, Vector3 end, float value) {
		float s = 1.70158f;
		end -= start;
		// Backs up first: value 0.5 gives 0.25 × (1.35 − 1.70) ≈ −0.09 of the range.
		return end * value * value * ((s + 1) * value - s) + start;
	}

	public static float easeInBack (float start, float end, float value) {
		// The extra 9 deepens the dip: value 0.5 lands about 1.21 of the range behind start.
		float s = 1.70158f + 9;
		end -= start;
		return end * value * value * ((s + 1) * value - s) + start;
	}

	public static Vector3 easeOutBack (Vector3 start, Vector3 end, float value) {
		float s = 1.70158f;
		end -= start;
		// Shifting value into −1..0 puts the overshoot past end, about 10% with s = 1.70158; value
		// 1 returns end exactly.
		--value;
		return end * (value * value * ((s + 1) * value + s) + 1) + start;
	}

	public static float easeOutBack (float start, float end, float value) {
		float s = 1.70158f;
		end -= start;
		--value;
		return end * (value * value * ((s + 1) * value + s) + 1) + start;
	}

	public static Vector3 easeOutBounce (Vector3 start, Vector3 end, float value) {
		value /= 1f;
		end -= start;
		// Four parabolic arcs that dip back to 0.75, 0.9375 and 0.984375 of the range before
		// reaching end at value 1.
		if (value < (1f / 2.75f)) {
			return end * (7.5625f * value * value) + start;
		} else if (value < (2f / 2.75f)) {
			value -= (1.5f / 2.75f);
			return end * (7.5625f * (value) * value + .75f) + start;
		} else if (value < (2.5 / 2.75)) {
			value -= (2.25f / 2.75f);
			return end * (7.5625f * (value) * value + .9375f) + start;
		} else {
			value -= (2.625f / 2.75f);
			return end * (7.5625f * (value) * value + .984375f) + start;
		}
	}

	public static Vector3 easeInSine (Vector3 start, Vector3 end, float value) {
		end -= start;
		return -end * Mathf.Cos (value / 1 * (Mathf.PI / 2)) + end + start;
	}

	public static Vector3 easeOutSine (Vector3 start, Vector3 end, float value) {
		end -= start;
		return end * Mathf.Sin (value / 1 * (Mathf.PI / 2)) + start;
	}
}
