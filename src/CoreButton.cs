/*
 * Button base class. Click plays the click sound, then raises OnClick with the button as sender.
 * Show pops the button in by scaling it from 0.1 to full size with an overshoot.
 */
using System.Collections;
using UnityEngine;

[RequireComponent (typeof (tk2dUIItem))]
public class CoreButton : MonoBehaviour {

	[SerializeField]
	protected AudioClip clickSound;

	public delegate void OnClickEventHandler (CoreButton sender);
	public event OnClickEventHandler OnClick;

	protected void Click () {
		CoreAudio.PlaySound (this.clickSound);
		if (OnClick != null) {
			OnClick (this);
		}
	}

	public void Show (float speed = 1) {
		// Activation comes first because a coroutine cannot start on an inactive object.
		gameObject.SetActive (true);
		StartCoroutine (AnimShow (speed));
	}

	IEnumerator AnimShow (float speed) {
		float t = 0;
		while (t < 1) {
			transform.localScale = myTween.easeOutBack (Vector3.one * 0.1f, Vector3.one, t);
			yield return null;
			// Speed 1 takes about one second; speed 4 takes about a quarter second.
			t += Time.deltaTime * speed;
		}
		transform.localScale = Vector3.one;
	}

	public void Hide () {
		gameObject.SetActive (false);
	}
}
