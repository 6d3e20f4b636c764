// Stand-in for Unity's assets and storage (PlayerPrefs, Resources, AudioClip, AudioSource,
// AudioListener, Sprite, SpriteRenderer). It is not Unity: PlayerPrefs is a plain file, Resources
// reads the files under Resources/ next to the program, and audio records what starts playing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	/// <summary>
	/// Kept in a plain file of "key TAB value" lines, written on every Set. The file is
	/// $PLAYERPREFS, or PlayerPrefs.txt in the user's local data folder; a caller may point Path
	/// elsewhere.
	/// </summary>
	public static class PlayerPrefs {

		static string path;
		static Dictionary<string, string> values;

		public static string Path {
			get {
				return path ?? Environment.GetEnvironmentVariable ("PLAYERPREFS") ??
					System.IO.Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "PlayerPrefs.txt");
			}
			set {
				path = value;
				values = null;
			}
		}

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string> ();
					if (File.Exists (Path)) {
						foreach (string line in File.ReadAllLines (Path)) {
							int tab = line.IndexOf ('\t');
							if (tab > 0) {
								values [line.Substring (0, tab)] = line.Substring (tab + 1);
							}
						}
					}
				}
				return values;
			}
		}

		static void Set (string key, string value) {
			Values [key] = value;
			File.WriteAllLines (Path, values.Select (v => v.Key + "\t" + v.Value));
		}

		public static int GetInt (string key, int defaultValue = 0) {
			return Values.TryGetValue (key, out string v) && int.TryParse (v, out int i) ? i : defaultValue;
		}

		public static void SetInt (string key, int value) {
			Set (key, value.ToString ());
		}

		public static string GetString (string key, string defaultValue = "") {
			return Values.TryGetValue (key, out string v) ? v : defaultValue;
		}

		public static void SetString (string key, string value) {
			Set (key, value);
		}
	}

	public static class Resources {

		/// <summary>
		/// One inactive object per file under Resources/path, named after the file, with T added
		/// and the file's bytes handed to its SetRawData, as the editor's import does.
		/// </summary>
		public static T[] LoadAll<T> (string path) where T : Component {
			string folder = System.IO.Path.Combine (AppContext.BaseDirectory, "Resources", path);
			var loaded = new List<T> ();
			foreach (string file in Directory.GetFiles (folder).OrderBy (f => f, StringComparer.Ordinal)) {
				var go = new GameObject (System.IO.Path.GetFileNameWithoutExtension (file));
				go.SetActive (false);
				Object.DontDestroyOnLoad (go);
				T asset = go.AddComponent<T> ();
				typeof (T).GetMethod ("SetRawData")?.Invoke (asset, new object[] { File.ReadAllBytes (file) });
				loaded.Add (asset);
			}
			return loaded.ToArray ();
		}
	}

	public class AudioClip : Object {

		public AudioClip (string name) {
			this.name = name;
		}
	}

	public class AudioListener : Behaviour {
	}

	public class AudioSource : Behaviour {

		/// <summary>
		/// What started or stopped, in order: "sound NAME" for a clip played at a point, "play NAME"
		/// and "stop NAME" for a source. The host reads and clears it.
		/// </summary>
		public static readonly List<string> Played = new List<string> ();

		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play () {
			isPlaying = clip != null;
			if (isPlaying) {
				Played.Add ("play " + clip.name);
			}
		}

		public void Stop () {
			if (isPlaying) {
				Played.Add ("stop " + clip.name);
			}
			isPlaying = false;
		}

		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) {
			Played.Add ("sound " + clip.name);
		}
	}

	public class Sprite : Object {
	}

	public class Renderer : Behaviour {
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}
}
