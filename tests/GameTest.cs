using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// The player, its scene and the saved data are one per process, as on a phone.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test has saved data of its own, sounds and music on, English as the system language and,
/// where it asks, the game started from its scene.
/// </summary>
public abstract class GameTest : IDisposable {

	protected Host host;

	protected GameTest () {
		PlayerPrefs.Path = Path.GetTempFileName ();
		CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
		CoreAudio.isSounds = true;
		CoreAudio.isMusic = true;
	}

	public void Dispose () {
		File.Delete (PlayerPrefs.Path);
	}

	/// <summary>
	/// Starts the game and waits past the splash screen.
	/// </summary>
	protected void Start () {
		host = new Host ();
		host.Frames (2.5f);
		AudioSource.Played.Clear ();
	}

	protected string Run (params string[] commands) {
		foreach (string command in commands) {
			host.Run (command);
		}
		return host.Describe ();
	}

	protected const string Level1Row0 = "drag 0,0 0,1 0,2 0,3 0,4";

	/// <summary>
	/// Level 1 joined pair by pair, row by row: a perfect game.
	/// </summary>
	protected static readonly string[] Level1 = {
		Level1Row0, "drag 1,0 1,1 1,2 1,3 1,4", "drag 2,0 2,1 2,2 2,3 2,4", "drag 3,0 3,1 3,2 3,3 3,4", "drag 4,0 4,1 4,2 4,3 4,4"
	};

	protected static void Master (int from, int to) {
		for (int n = from; n <= to; n++) {
			PlayerData.GetLevelByNumber (n).Best = PlayerData.GetLevelByNumber (n).TotalConnections;
		}
	}
}
