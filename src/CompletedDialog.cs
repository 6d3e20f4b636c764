/*
 * Shows the move count when a level ends. The continue button is hidden until the slide-in
 * finishes, then pops in over about 0.25 s, and clicking it closes the dialog.
 */
using TMPro;
using SmartLocalization;
using UnityEngine;

public class CompletedDialog : CoreDialog {

	[SerializeField]
	private TextMeshPro movesText;

	[SerializeField]
	private CoreButton buttonContinue;

	protected override void OnAwake () {
		base.OnAwake ();

		buttonContinue.OnClick += (sender) => {
			Close ();
		};
	}

	public void Show (int moves) {
		buttonContinue.Hide ();

		movesText.text = string.Format (LanguageManager.Instance.GetTextValue ("dialog.moves"), moves);

		base.Show ();
	}

	protected override void OnShown () {
		base.OnShown ();

		buttonContinue.Show (4f);
	}
}
