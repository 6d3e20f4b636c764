/*
 * Dialog that hides its poke and star effects when shown. Once it is shown, it plays the poke
 * effect, then each star with a sound 0.2 s apart, and only then runs the base OnShown.
 */
using UnityEngine;
using System.Collections;

public class PerfectDialog : FinalDialog 
{
	[SerializeField] private CoreEffect pokeEffect;
	[SerializeField] private CoreEffect[] starsEffect;
	[SerializeField] private AudioClip starSound;

	public override void Show ()
	{
		base.Show ();
		pokeEffect.gameObject.SetActive (false);
		foreach (CoreEffect star in starsEffect) {
			star.gameObject.SetActive(false);
		}
	}

	protected override void OnShown ()
	{
		StartCoroutine (AnimShow ());
	}

	private IEnumerator AnimShow(){
		pokeEffect.Play ();
		yield return new WaitForSeconds (0.2f);

		foreach (CoreEffect star in starsEffect) {
			star.Play();
			CoreAudio.PlaySound(starSound);
			yield return new WaitForSeconds(0.2f);
		}

		base.OnShown ();
	}
}
