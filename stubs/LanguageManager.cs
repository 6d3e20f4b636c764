// Stand-in for SmartLocalization's LanguageManager. It is not SmartLocalization: a language is a plain
// "key=value" file, Resources/Language.CODE.txt next to the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace SmartLocalization {

	public class LanguageManager {

		public delegate void ChangeLanguageEventHandler (LanguageManager thisLanguageManager);

		/// <summary>
		/// Raised after every ChangeLanguage that loaded a file.
		/// </summary>
		public event ChangeLanguageEventHandler OnChangeLanguage;

		static LanguageManager instance;
		readonly Dictionary<string, string> texts = new Dictionary<string, string> ();

		/// <summary>
		/// Made on first use, with English loaded.
		/// </summary>
		public static LanguageManager Instance {
			get {
				if (instance == null) {
					instance = new LanguageManager ();
					instance.ChangeLanguage ("en");
				}
				return instance;
			}
		}

		public static bool HasInstance {
			get { return instance != null; }
		}

		/// <summary>
		/// The manager is no scene object here, so it outlives every scene already.
		/// </summary>
		public static void SetDontDestroyOnLoad () {
		}

		public string LoadedLanguage { get; private set; }

		static string FileOf (string languageCode) {
			return Path.Combine (AppContext.BaseDirectory, "Resources", "Language." + languageCode + ".txt");
		}

		public void ChangeLanguage (string languageCode) {
			if (!File.Exists (FileOf (languageCode))) {
				Debug.LogError ("LanguageManager: no language file for " + languageCode);
				return;
			}
			texts.Clear ();
			foreach (string line in File.ReadAllLines (FileOf (languageCode))) {
				int eq = line.IndexOf ('=');
				if (eq > 0) {
					texts [line.Substring (0, eq)] = line.Substring (eq + 1);
				}
			}
			LoadedLanguage = languageCode;
			OnChangeLanguage?.Invoke (this);
		}

		/// <summary>
		/// null for a key the language does not have.
		/// </summary>
		public string GetTextValue (string key) {
			return texts.TryGetValue (key, out string value) ? value : null;
		}

		/// <summary>
		/// The system's language when a file exists for it, else "en".
		/// </summary>
		public string GetSupportedSystemLanguageCode () {
			string code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			return File.Exists (FileOf (code)) ? code : "en";
		}
	}
}
