/*
 * First screen. On Start it sets the interface language, and when shown it waits waitTime seconds
 * before showing nextScreen.
 */
using System.Collections;
using UnityEngine;
using SmartLocalization;

public class SplashScreen : CoreScreen {

	[SerializeField]
	private CoreScreen nextScreen;

	[SerializeField]
	private float waitTime = 2f;

	protected override void OnStart () {
		SetLanguage ();
	}

	private void SetLanguage () {
		LanguageManager.SetDontDestroyOnLoad ();
		// A saved language choice wins; with none saved, the supported system language is used.
		string savedLangCode = PlayerPrefs.GetString (SettingsScreen.KEY_USER_LANGUAGE, string.Empty);
		if (!savedLangCode.Equals (string.Empty)) {
			LanguageManager.Instance.ChangeLanguage (savedLangCode);
		} else {
			LanguageManager.Instance.ChangeLanguage (LanguageManager.Instance.GetSupportedSystemLanguageCode ());
		}
	}

	protected override void OnShow () {
		// A zero or negative waitTime moves on at once.
		if (this.waitTime > 0f) {
			StartCoroutine (WaitForScreen ());
		} else {
			NextScreen ();
		}
	}

	IEnumerator WaitForScreen () {
		yield return new WaitForSeconds (this.waitTime);
		NextScreen ();
	}

	void NextScreen () {
		this.nextScreen.Show ();
	}
}
