/*
 * Quit confirmation dialog where Yes quits the application and No closes the dialog. Both buttons
 * are hidden on show and on close, and they animate in once the dialog is shown while no result is
 * set.
 */
using UnityEngine;

public class QuitDialog : CoreDialog 
{
	[SerializeField] private CoreButton buttonYes;
	[SerializeField] private CoreButton buttonNo;

	protected override void OnAwake ()
	{
		base.OnAwake ();

		buttonNo.OnClick += delegate(CoreButton sender) {
			Close();
		};

		buttonYes.OnClick += delegate(CoreButton sender) {
			Application.Quit();	
		};
	}

	public override void Show ()
	{
		base.Show ();
		buttonYes.Hide ();
		buttonNo.Hide ();
	}

	protected override void OnShown ()
	{
		base.OnShown ();
		if (ResultState == Result.None) {
			buttonYes.Show (4f);
			buttonNo.Show(4f);
		}
	}

	public override void Close ()
	{
		buttonYes.Hide ();
		buttonNo.Hide ();
		base.Close ();
	}
}
