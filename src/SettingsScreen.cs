/*
 * Settings screen that syncs its language, music and sound toggles with the current state on Awake
 * and flips the audio flags on click. Language changes step cyclically through a fixed code list
 * and save the chosen code in PlayerPrefs.
 */
using UnityEngine;
using SmartLocalization;

public class SettingsScreen : CoreScreen 
{
	public const string KEY_USER_LANGUAGE = "user_lang";

	[SerializeField] private CoreToggle languageToggle;
	[SerializeField] private CoreToggle musicToggle;
	[SerializeField] private CoreToggle soundsToggle;

	private readonly string[] lang_name = {"en","fr","de","it","pt","es"};

	protected override void OnAwake ()
	{
		base.OnAwake ();

		for (int i = 0; i < lang_name.Length; i++) {
			if (lang_name[i] == LanguageManager.Instance.LoadedLanguage){
				// If the loaded language is not in the list, the toggle state is left unchanged.
				languageToggle.State = i;
			}
		}

		soundsToggle.State = CoreAudio.isSounds ? 1 : 0;
		musicToggle.State = CoreAudio.isMusic ? 1 : 0;


		musicToggle.OnClick += delegate(CoreButton sender) {
			musicToggle.State = (CoreAudio.isMusic = !CoreAudio.isMusic) ? 1 : 0;
		};
		soundsToggle.OnClick += delegate(CoreButton sender) {
			soundsToggle.State = (CoreAudio.isSounds = !CoreAudio.isSounds) ? 1 : 0;
		};
	}
	
	private void ToggleLanguageLeft(tk2dUIItem item)
	{
		int index = (languageToggle.State - 1) % lang_name.Length;
		// C# % keeps the sign, so from state 0 the result is -1 % 6 = -1, which is wrapped to 5.
		if (index < 0) index += lang_name.Length;
		
		languageToggle.State = index;
		
		ChangeLanguage (lang_name[index]);
	}
	
	private void ToggleLanguageRight(tk2dUIItem item)
	{
		int index = (languageToggle.State + 1) % lang_name.Length;
		
		languageToggle.State = index;
		
		ChangeLanguage (lang_name[index]);
	}

	private void ChangeLanguage(string lang)
	{
		LanguageManager.Instance.ChangeLanguage (lang);

		PlayerPrefs.SetString (KEY_USER_LANGUAGE, lang);
	}
}
