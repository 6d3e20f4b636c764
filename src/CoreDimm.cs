/*
 * Fades a tk2dSprite overlay between transparent and 85% opaque; Awake makes it start transparent.
 * Show and Hide each stop any running fade and continue from the current alpha, so reversing
 * mid-fade does not jump. Hide deactivates the overlay once it reaches zero alpha.
 */
using System.Collections;
using UnityEngine;

[RequireComponent (typeof (tk2dSprite))]
public class CoreDimm : MonoBehaviour {

	const float DIMMVALUE = 0.85f;

	tk2dSprite sprite;

	void Awake () {
		sprite = GetComponent <tk2dSprite> ();
		sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 0);
	}

	public void Show (float speed = 1) {
		gameObject.SetActive (true);
		StopAllCoroutines ();
		StartCoroutine (AnimShow (speed));
	}

	IEnumerator AnimShow (float speed) {
		Color startColor = sprite.color;
		Color finalColor = new Color (sprite.color.r, sprite.color.g, sprite.color.b, DIMMVALUE);
		float t = 0;
		while (t < 1) {
			sprite.color = Color.Lerp (startColor, finalColor, t);
			yield return null;
			t += speed * Time.deltaTime;
		}
		sprite.color = finalColor;
	}

	public void Hide (float speed = 1) {
		// Skipped when inactive: the overlay is already hidden, and a coroutine cannot start
		// there.
		if (gameObject.activeSelf) {
			StopAllCoroutines ();
			StartCoroutine (AnimHide (speed));
		}
	}

	IEnumerator AnimHide (float speed) {
		Color startColor = sprite.color;
		Color finalColor = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 0);
		float t = 0;
		while (t < 1) {
			sprite.color = Color.Lerp (startColor, finalColor, t);
			yield return null;
			t += speed * Time.deltaTime;
		}
		sprite.color = finalColor;
		gameObject.SetActive (false);
	}

	private void Click () {
	}
}
