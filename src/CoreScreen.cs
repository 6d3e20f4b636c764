/*
 * Full-screen views, with one active at a time through the static ActiveScreen. Show hides the
 * current screen, switches to this screen's music and deactivates child dialogs. It then calls
 * OnShow and fades the dimm sprite from opaque to clear before OnShown. Each frame, Escape goes
 * back: it closes the active dialog, otherwise shows backScreen, otherwise quits.
 */
using System.Collections;
using UnityEngine;

public class CoreScreen : MonoBehaviour {

	[SerializeField]
	protected tk2dSprite dimm;

	[SerializeField]
	protected CoreScreen backScreen;

	[SerializeField]
	protected AudioClip music;

	[SerializeField]
	protected AudioClip backSound;

	public static CoreScreen ActiveScreen { 
		get; private set;
	}

	static CoreScreen () {
		ActiveScreen = null;
	}

	void Awake () {
		OnAwake ();
	}

	protected virtual void OnAwake () {
	}

	void Start () {
		OnStart ();
	}

	protected virtual void OnStart () {
	}

	void Update () {
		HandleKeys ();
		HandleMouse ();
		OnUpdate ();
	}

	protected virtual void OnUpdate () {
	}

	private void HandleKeys () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			OnBackPressed ();
		}
	}

	private void HandleMouse () {
	}

	public virtual void OnBackPressed () {
		if (CoreDialog.ActiveDialog != null) {
			CoreDialog.ActiveDialog.Close ();
		} else if (this.backScreen != null) {
			CoreAudio.PlaySound (this.backSound);
			this.backScreen.Show ();
		} else {
			Application.Quit ();
		}
	}

	public void Show (CoreScreen backScreen = null) {
		if (ActiveScreen != null) {
			ActiveScreen.Hide ();
		}

		ActiveScreen = this;
		// A passed screen replaces the serialized backScreen; null keeps the existing one.
		if (backScreen != null) {
			this.backScreen = backScreen;
		}

		// PlayMusic leaves the track playing when this screen uses the same track as the last one.
		CoreAudio.PlayMusic (this.music);

		// Activated before the StartCoroutine below, which cannot run on an inactive object.
		gameObject.SetActive (true);

		// закрываем все диалоговые окна
		CoreDialog[] coreDialogs = GetComponentsInChildren <CoreDialog> ();
		foreach (CoreDialog dialog in coreDialogs) {
			dialog.gameObject.SetActive (false);
		}

		OnShow ();

		StartCoroutine (AnimShow ());
	}

	protected virtual void OnShow () {
	}

	IEnumerator AnimShow () {
		dimm.gameObject.SetActive (true);

		Color startColor = new Color (dimm.color.r, dimm.color.g, dimm.color.b, 1);
		Color finalColor = new Color (startColor.r, startColor.g, startColor.b, 0);
		float t = 0;
		while (t <= 1) {
			dimm.color = Color.Lerp (startColor, finalColor, t);
			yield return null;
			// At 4 per second, the fade takes about 0.25 s.
			t += 4 * Time.deltaTime;
		}
		dimm.color = finalColor;

		dimm.gameObject.SetActive (false);

		OnShown ();
	}

	protected virtual void OnShown () {
	}

	public void Hide () {
		ActiveScreen = null;
		gameObject.SetActive (false);

		OnHide ();
	}

	protected virtual void OnHide () {
	}

	void OnDisable () {
	}
}
