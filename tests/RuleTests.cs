/*
 * Checks the game's rules with no scene built. These cover how raw level bytes become size, cells
 * and pairs, how a saved best decides completed and mastered, and how levels, medals and coins add
 * up and unlock boards. They also cover the audio, platform and math helpers. Level builds a bare
 * LevelData on a new object whose name supplies the level number.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static LevelData.LevelDifficulty;

/// <summary>
/// The rules the jobs rest on that need no scene.
/// </summary>
public class RuleTests : GameTest {

	static LevelData Level (string name, params byte[] raw) {
		LevelData level = new GameObject (name).AddComponent<LevelData> ();
		level.SetRawData (raw);
		return level;
	}

	[Fact]
	public void RawDataGivesSizeCellsPairsAndTheNumberFromTheName () {
		// The first two bytes give the 5 by 5 size, so 25 cells are built from only eleven cell
		// bytes. The assertion expects 10, 11 and 12 as 1, 2 and 3, and three pairs.
		LevelData level = Level ("Level042", 5, 5, 10, 0, 0, 0, 10, 11, 0, 0, 12, 11, 12);
		Assert.Equal (Easy5, level.Difficulty);
		Assert.Equal (25, level.CellsData.Length);
		Assert.Equal (new byte[] { 1, 0, 0, 0, 1, 2, 0, 0, 3, 2, 3, 0 }, level.CellsData.Take (12));
		Assert.Equal (3, level.TotalConnections);
		Assert.Equal (42, level.Number);
		// A name without a number gives level 0.
		Assert.Equal (0, Level ("Tutorial", 5, 5).Number);
	}

	[Fact]
	public void BestScoreDecidesCompletedAndMastered () {
		// The level has two pairs. An unset best is -1; a best of 3 only completes it; a best of
		// 2, equal to the pairs, masters it and is saved under the level's key.
		LevelData level = Level ("Level007", 5, 5, 10, 10, 11, 11);
		Assert.Equal (-1, level.Best);
		Assert.False (level.isCompleted);
		level.Best = 3;
		Assert.True (level.isCompleted);
		Assert.False (level.isMastered);
		level.Best = 2;
		Assert.True (level.isMastered);
		Assert.Equal (2, PlayerPrefs.GetInt ("Level007.best"));
	}

	[Fact]
	public void LevelsComeInNumberOrderAndMedalsAreCoins () {
		// Twenty levels per board in number order put 6X6 at 21 to 40. The 13X13 levels have 13 ×
		// 13 = 169 cells.
		Assert.Equal (180, PlayerData.TotalLevels);
		Assert.All (Enumerable.Range (1, 180), n => Assert.Equal (n, PlayerData.GetLevelByNumber (n).Number));
		Assert.Equal (Enumerable.Range (21, 20), PlayerData.GetLevelsByDifficulty (Easy6).Select (l => l.Number));
		Assert.All (PlayerData.GetLevelsByDifficulty (Hard13), l => Assert.Equal (169, l.CellsData.Length));
		Master (22, 22);
		// Level 23 is completed one move over par, so only mastered level 22 earns a coin.
		PlayerData.GetLevelByNumber (23).Best = PlayerData.GetLevelByNumber (23).TotalConnections + 1;
		Assert.Equal (1, PlayerData.GetCoinsByDifficulty (Easy6));
		Assert.Equal (0, PlayerData.GetCoinsByDifficulty (Easy5));
		Assert.Equal (1, PlayerData.GetTotalCoins ());
	}

	[Fact]
	public void HardBoardsOpenAtFiftyHundredAndHundredFiftyCoins () {
		// Master(1, 49) gives 49 coins, one short of the 50 that opens 11X11.
		Assert.Equal (new [] { 0, 50, 100, 150 }, new [] { Medium10, Hard11, Hard12, Hard13 }.Select (DifficultyScreen.RequiredForDifficulty));
		Master (1, 49);
		Assert.True (DifficultyScreen.IsUnlockedDifficulty (Medium10));
		Assert.False (DifficultyScreen.IsUnlockedDifficulty (Hard11));
		Master (50, 50);
		Assert.True (DifficultyScreen.IsUnlockedDifficulty (Hard11));
		// Level 121 is the first 11X11 level. Level 141 begins 12X12, which needs 100 coins.
		Assert.True (LevelScreen.IsUnlockedLevel (121));
		Assert.False (LevelScreen.IsUnlockedLevel (141));
	}

	[Fact]
	public void AudioSettingsAreSavedAtOnceAndSilenceSounds () {
		CoreAudio.isSounds = false;
		CoreAudio.isMusic = false;
		AudioSource.Played.Clear ();
		CoreAudio.PlaySound (new AudioClip ("tick"));
		// Reloading before reading shows that the flags were stored at once. With sounds off, tick
		// was never played.
		PlayerPrefs.Path = PlayerPrefs.Path;
		Assert.Equal (0, PlayerPrefs.GetInt ("isSounds", 1));
		Assert.Equal (0, PlayerPrefs.GetInt ("isMusic", 1));
		CoreAudio.isSounds = true;
		CoreAudio.PlaySound (new AudioClip ("tock"));
		Assert.Equal (new [] { "sound tock" }, AudioSource.Played);
	}

	[Fact]
	public void CommonReadsTheBuildAndSetsImmersiveMode () {
		Assert.Equal ("com.example.pipes", Common.BundleIdentifier);
		Assert.Equal ("1.0", Common.BundleVersion);
		Common.TurnImmersiveModeOn ();
		// The decor view is reached through the same Java calls an Android activity uses, so the
		// check reads back the flags that TurnImmersiveModeOn set.
		AndroidJavaObject decorView = new AndroidJavaClass ("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject> ("currentActivity")
			.Call<AndroidJavaObject> ("getWindow").Call<AndroidJavaObject> ("getDecorView");
		Assert.Equal (4 | 2 | 4096, decorView.Call<int> ("getSystemUiVisibility"));
	}

	[Fact]
	public void OnlyCarrierDataAndLocalNetworkCountAsOnline () {
		NetworkReachability was = Application.internetReachability;
		Application.internetReachability = NetworkReachability.NotReachable;
		Assert.False (Common.IsInternetConnection);
		Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		Assert.True (Common.IsInternetConnection);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Assert.True (Common.IsInternetConnection);
		// The original reachability is restored so later tests see it unchanged.
		Application.internetReachability = was;
	}

	[Fact]
	public void CommonUtilities () {
		Assert.Equal ("900150983cd24fb0d6963f7d28e17f72", Common.CalculateMd5Hash ("abc"));
		// 3725 seconds is 62 minutes and 5 seconds, and the expected text keeps only minutes
		// within the hour, with seconds padded to two digits.
		Assert.Equal ("2:05", Common.SecondsToTime (3725));
		Assert.Equal ("0:09", Common.SecondsToTime (9));
		// A thousand draws with mean 10 must all land within 8 to 12.
		Assert.All (Enumerable.Range (0, 1000).Select (i => Common.GetRandomGausian (10, 4)), v => Assert.InRange (v, 8f, 12f));
		// Angle needs a main camera to exist. The vectors at 45 and -135 degrees pin down the sign
		// and quadrant.
		new GameObject ("Main Camera").AddComponent<Camera> ();
		Assert.Equal (45, Common.Angle (new Vector3 (1, 1)), 3);
		Assert.Equal (-135, Common.Angle (new Vector3 (-1, -1)), 3);
	}

	[Fact]
	public void TweensStartAtStartEndAtEndAndOvershoot () {
		Vector3 a = Vector3.zero, b = Vector3.one;
		Assert.True (myTween.easeOutBack (a, b, 0) == a && myTween.easeOutBack (a, b, 1) == b);
		// Back easing overshoots past the end near t = 0.7 and dips below the start near t = 0.2,
		// yet every curve lands exactly on its end at t = 1.
		Assert.True (myTween.easeOutBack (a, b, 0.7f).x > 1);
		Assert.True (myTween.easeInBack (a, b, 0.2f).x < 0 && myTween.easeInBack (a, b, 1) == b);
		Assert.True (myTween.easeInBack (0f, 1f, 0.2f) < myTween.easeInBack (a, b, 0.2f).x);
		Assert.Equal (1f, myTween.easeOutBack (0f, 1f, 1), 5);
		// easeSpring at t = 2 must still equal the end, so times past 1 do not run on.
		Assert.True (myTween.easeSpring (a, b, 1) == b && myTween.easeSpring (a, b, 2) == b);
		Assert.Equal (1f, myTween.easeSpring (0f, 1f, 1), 5);
		Assert.True (myTween.easeOutBounce (a, b, 1) == b && myTween.easeOutBounce (a, b, 0.5f).x < 1);
		Assert.True (myTween.easeOutQuad (a, b, 1) == b && myTween.easeInSine (a, b, 1) == b && myTween.easeOutSine (a, b, 1) == b);
		// easePulse returns the given vector unchanged at both 0 and 1.
		Assert.True (myTween.easePulse (b, 0.5f, 0) == b && myTween.easePulse (b, 0.5f, 1) == b);
	}
}
