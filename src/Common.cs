/*
 * Static helpers shared by the game's screens. The static constructor runs once on first use. It
 * reads the package name, the version name and the window's decor view through Unity's Android
 * Java bridge, then sets isRoot by probing for an su file. TurnImmersiveModeOn depends on the
 * decor view saved there; the other members are self-contained utilities.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class Common {

	public static readonly string BundleIdentifier;
	public static readonly string BundleVersion;
	public static readonly bool isRoot;

	const int SYSTEM_UI_FLAG_IMMERSIVE_STICKY	= 4096;
	const int SYSTEM_UI_FLAG_HIDE_NAVIGATION	= 2;
	const int SYSTEM_UI_FLAG_FULLSCREEN			= 4;

	static AndroidJavaObject decorView;

	static Common () {
		using (AndroidJavaClass up = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject currentActivity = up.GetStatic <AndroidJavaObject> ("currentActivity")) {
				Common.BundleIdentifier = currentActivity.Call<string> ("getPackageName");
				using (AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject> ("getPackageManager")) {
					using (AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject> ("getPackageInfo", Common.BundleIdentifier, 0)) {
						Common.BundleVersion = packageInfo.Get<string> ("versionName");
					}
				}
				
				using (AndroidJavaObject window = currentActivity.Call<AndroidJavaObject>("getWindow")) {
					decorView = window.Call<AndroidJavaObject>("getDecorView");
				}
			}
		}

		// isRoot turns true at the first of these directories holding an "su" file; with none
		// found it stays false.
		string[] rootPath = { "/sbin/", "/system/bin/", "/system/xbin/", "/data/local/xbin/", "/data/local/bin/", "/system/sd/xbin/", "/system/bin/failsafe/", "/data/local/" };
		isRoot = false;
		foreach (string path in rootPath) {
			if (File.Exists (path + "su")) {
				isRoot = true;
				break;
			}
		}
	}

	public static bool IsInternetConnection {
		get {
			switch (Application.internetReachability) {
			case NetworkReachability.ReachableViaCarrierDataNetwork:
			case NetworkReachability.ReachableViaLocalAreaNetwork:
				return true;
			default:
				return false;
			}
		}
	}

	public static void TurnImmersiveModeOn () {
		if (decorView != null) {
			try {
				// The flags combine to 4 | 2 | 4096 = 4102: full screen, hidden navigation bar and
				// sticky immersive. Java errors are logged, not rethrown.
				decorView.Call ("setSystemUiVisibility", Common.SYSTEM_UI_FLAG_FULLSCREEN | Common.SYSTEM_UI_FLAG_HIDE_NAVIGATION | Common.SYSTEM_UI_FLAG_IMMERSIVE_STICKY);
			} catch (AndroidJavaException ex) {
				Debug.LogError (ex.Message);
			}
		}
	}

	public static float GetRandomGausian (double mu, double sigma) {
		// acos of a uniform draw in [-1, 1] lies in [0, π], so the result spans mu - sigma/2 to mu
		// + sigma/2. For example, mu 10, sigma 4 and a draw of 0 give 2 + 10 - 2 = 10.
		return (float)(sigma * Math.Acos (UnityEngine.Random.Range (-1f, 1f)) / Mathf.PI + mu - sigma / 2);
	}

	public static string CalculateMd5Hash (string input) {
		UTF8Encoding utf8 = new UTF8Encoding ();
		byte[] inputBytes = utf8.GetBytes (input);

		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider ();
		byte[] hash = md5.ComputeHash(inputBytes);

		string result = string.Empty;
		for (int i = 0; i < hash.Length; i++) {
			// Each of the 16 hash bytes becomes two lowercase hex digits, so 10 becomes "0a",
			// giving 32 characters in all.
			result += Convert.ToString (hash [i], 16).PadLeft (2, '0');
		}
		return result.PadLeft (32, '0');
	}

	public static float Angle (Vector3 delta) {
		// Vector3.Angle is unsigned (0 to 180), so the sign comes from delta.y. With the camera's
		// right along x, (0, -1, 0) gives -90.
		return Vector3.Angle (delta, Camera.main.transform.right) * (delta.y < 0 ? -1 : 1);
	}

	public static string SecondsToTime (float secs) {
		TimeSpan t = TimeSpan.FromSeconds (secs);
		// Only the minutes and seconds parts are printed: 75 seconds gives "1:15".
		return string.Format ("{0:D1}:{1:D2}", t.Minutes, t.Seconds);
	}
}
