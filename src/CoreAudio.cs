/*
 * Global music and sound switches with their own audio object. The static constructor loads both
 * settings from PlayerPrefs, defaulting to on. It builds a GameObject with a listener, the music
 * AudioSource and a coroutine host, and keeps it across scene loads. PlayMusic cross-fades through
 * ChangeMusic on that host, and the isMusic setter replays or stops the remembered track.
 */
using System.Collections;
using UnityEngine;

public static class CoreAudio {

	private static bool _isMusic;
	public static bool isMusic {
		get { return _isMusic; } 
		set {
			_isMusic = value;
			PlayerPrefs.SetInt ("isMusic", value ? 1 : 0);

			if (value) {
				CoreAudio.PlayMusic (CoreAudio.lastPlayedMusic);
			} else {
				CoreAudio.StopMusic ();
			}
		}
	}

	private static bool _isSounds;
	public static bool isSounds {
		get { return _isSounds; }
		set { 
			_isSounds = value;
			PlayerPrefs.SetInt ("isSounds", value ? 1 : 0);
		}
	}

	/// <summary>
	/// Recorded even while music is off, so switching music back on restarts the last requested
	/// track.
	/// </summary>
	private static AudioClip lastPlayedMusic;

	private static AudioSource audioSource;
	private static MonoBehaviour _coroutineObject;

	// Unity adds no bare MonoBehaviour, so the coroutines run on this empty one.
	private class CoroutineHost : MonoBehaviour {
	}

	static CoreAudio () {
		CoreAudio._isSounds = PlayerPrefs.GetInt ("isSounds", 1) == 0 ? false : true;
		CoreAudio._isMusic = PlayerPrefs.GetInt ("isMusic", 1) == 0 ? false : true;

		GameObject coreAudioObject = new GameObject ("CoreAudioObject");
		coreAudioObject.AddComponent <AudioListener> ();
		CoreAudio.audioSource = coreAudioObject.AddComponent <AudioSource> ();
		CoreAudio._coroutineObject = coreAudioObject.AddComponent <CoroutineHost> ();

		UnityEngine.Object.DontDestroyOnLoad (coreAudioObject);
	}

	public static void PlayMusic (AudioClip music) {
		if (CoreAudio.isMusic) {
			// The same track, already loaded, keeps playing. Stopping other coroutines first
			// leaves at most one fade running.
			if (lastPlayedMusic != music || CoreAudio.audioSource.clip == null) {
				_coroutineObject.StopAllCoroutines ();
				_coroutineObject.StartCoroutine (ChangeMusic (music));
			}
		}
		lastPlayedMusic = music;
	}

	public static void StopMusic () {
		audioSource.Stop ();
		audioSource.clip = null;
	}

	private static IEnumerator ChangeMusic (AudioClip music) {
		float startTime = Time.realtimeSinceStartup;
		if (CoreAudio.audioSource.clip != null) {
			// выключаем текущую музыку, если она есть
			float t = 0;
			while (t < 1) {
				CoreAudio.audioSource.volume = 1 - t;
				yield return null;
				// Real time keeps the fade independent of Time.timeScale. At 0.5 per second, each
				// fade lasts 2 seconds.
				t = 0.5f * (Time.realtimeSinceStartup - startTime);
			}
		}
		CoreAudio.audioSource.volume = 0;

		// Checked again because music may have been switched off during the fade-out.
		if (CoreAudio.isMusic) {
			// включаем новую музыку
			CoreAudio.audioSource.clip = music;
			CoreAudio.audioSource.Play ();
			CoreAudio.audioSource.loop = true;
			yield return null;

			startTime = Time.realtimeSinceStartup;
			float t = 0;
			while (t < 1) {
				CoreAudio.audioSource.volume = t;
				yield return null;
				t = 0.5f * (Time.realtimeSinceStartup - startTime);
			}
			CoreAudio.audioSource.volume = 1;
		}
		yield return null;
	}

	public static void PlaySound (AudioClip audioClip) {
		if (isSounds && audioClip != null) {
			AudioSource.PlayClipAtPoint (audioClip, Vector3.zero);
		}
	}
}
