/*
 * Plays one inspector-chosen transform effect in a coroutine. It runs once while t goes from 0 to
 * 1 at speed per second, or endlessly when loop is set, and can start itself when enabled. After a
 * finite run, ScaleUp and ScaleDown snap to their final scale.
 */
using System.Collections;
using UnityEngine;

public class CoreEffect : MonoBehaviour {

	public enum EffectType {
		None,
		Rotation,
		Scale,
		ScaleUp,
		ScaleDown,
	}

	public enum AnimType {
		None,
	}

	[SerializeField]
	private EffectType effect;

	[SerializeField]
	private float speed;

	[SerializeField]
	private float value;

	[SerializeField]
	private bool playOnEnable;

	[SerializeField]
	private bool loop;

	private tk2dSprite sprite;

	void OnEnable () {
		if (this.playOnEnable) {
			Play ();
		}
	}

	public void Play () {
		gameObject.SetActive (true);
		StartCoroutine (AnimEffect ());
	}

	IEnumerator AnimEffect () {
		sprite = GetComponent <tk2dSprite> ();

		Color startColor = new Color (1, 1, 1, 0);
		float t = 0;
		while (loop || t < 1) {
			switch (effect) {
			case EffectType.Rotation:
				// Here value is degrees per second about the z axis.
				transform.Rotate (0, 0, value * Time.deltaTime);
				break;

			case EffectType.Scale:
				// Squash and stretch: value 0.1 at sin(t) = 1 gives (0.9, 1.1, 1). While looping,
				// t keeps growing, so the shape keeps oscillating.
				transform.localScale = new Vector3 (1 - value * Mathf.Sin (t), 1 + value * Mathf.Sin (t), 1);
				break;

			case EffectType.ScaleUp:
				transform.localScale = myTween.easeOutBack (Vector3.one * 0.1f, Vector3.one * value, t);
				break;

			case EffectType.ScaleDown:
				// Needs a tk2dSprite. Fades in from transparent white while shrinking from value
				// times size to normal size.
				sprite.color = Color.Lerp (startColor, Color.white, t);
				transform.localScale = Vector3.Lerp (Vector3.one * value, Vector3.one, t);
				break;
			}
			yield return null;
			t += Time.deltaTime * speed;
		}

		switch (effect) {
		case EffectType.ScaleUp:
			transform.localScale = Vector3.one * value;
			break;

		case EffectType.ScaleDown:
			sprite.color = Color.white;
			transform.localScale = Vector3.one;
			break;
		}
	}
}
