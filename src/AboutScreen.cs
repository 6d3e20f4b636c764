/*
 * When shown, sets the version label to the localized "version" text, a colon and the app's
 * version name.
 */
using UnityEngine;
using SmartLocalization;
using TMPro;

public class AboutScreen : CoreScreen {

	[SerializeField]
	private TextMeshPro versionText;

	protected override void OnShow () {
		base.OnShow ();

		this.versionText.text = LanguageManager.Instance.GetTextValue ("version") + ": " + Common.BundleVersion;
	}
}
