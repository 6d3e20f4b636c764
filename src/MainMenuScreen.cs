/*
 * Main menu that wires each button to open its screen on Awake, animates the secondary buttons in
 * when shown, and routes the back key either to closing a dialog or to asking to quit.
 */
using UnityEngine;
using System.Collections;


public class MainMenuScreen :  CoreScreen 
{
	[SerializeField] private CoreButton buttonPlay;
	[SerializeField] private CoreButton buttonAbout;
	[SerializeField] private CoreButton buttonInstructions;
	[SerializeField] private CoreButton buttonSettings;

	[SerializeField] private CoreScreen screenDifficulty;
	[SerializeField] private CoreScreen screenAbout;
	[SerializeField] private CoreScreen screenInstructions;
	[SerializeField] private CoreScreen screenSettings;

	[SerializeField] private CoreDialog dialogQuit;


	public override void OnBackPressed ()
	{
		// Back closes an open dialog first; while the dimm object is active it does nothing;
		// otherwise it opens the quit dialog.
		if (CoreDialog.ActiveDialog != null) {
			CoreDialog.ActiveDialog.Close ();
		} else if (dimm.gameObject.activeSelf) {

		} else {
			dialogQuit.Show ();
		}

	}

	protected override void OnAwake ()
	{
		base.OnAwake ();

		buttonPlay.OnClick += delegate(CoreButton sender) {
			screenDifficulty.Show ();	
		};
		buttonAbout.OnClick += delegate(CoreButton sender) {
			screenAbout.Show ();	
		};
		buttonInstructions.OnClick += delegate(CoreButton sender) {
			screenInstructions.Show ();	
		};
		buttonSettings.OnClick += delegate(CoreButton sender) {
			screenSettings.Show (this);	
		};
	}

	protected override void OnShow ()
	{
		base.OnShow ();

		// The play button is not hidden, so only the other three buttons animate in.
		buttonAbout.Hide ();
		buttonInstructions.Hide ();
		buttonSettings.Hide ();

		StartCoroutine (AnimButtons ());
	}

	private IEnumerator AnimButtons(){
		yield return new WaitForSeconds (0.15f);

		// Buttons appear 0.06 s apart after a 0.15 s pause.
		buttonInstructions.Show (4f);
		yield return new WaitForSeconds (0.06f);
		buttonAbout.Show (4f);
		yield return new WaitForSeconds (0.06f);
		buttonSettings.Show (4f);
	}
}
