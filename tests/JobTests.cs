/*
 * Drives the whole game end to end through the scene the start program builds. Each fact starts it
 * through the shared host, feeds it tap, drag, back and wait commands, and checks the host's text
 * description, the active screen or dialog, and the saved preferences. Start, Run, Master, Level1
 * and Level1Row0 come from the GameTest base. Preferences and the UI culture are set before Start
 * because language and progress are read when the scene starts.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job, through the scene as the start program builds it.
/// </summary>
public class JobTests : GameTest {

	[Fact]
	public void StartShowsTheSplashForTwoSecondsThenTheMainMenu () {
		host = new Host ();
		// Stepping 1.9 seconds and then 0.3 more brackets the two-second mark, so the splash must
		// still hold just before it and the main menu just after.
		host.Frames (1.9f);
		Assert.Same (host.Scene.Splash, CoreScreen.ActiveScreen);
		Assert.Single (host.Scene.Root.GetComponentsInChildren<CoreScreen> ());
		host.Frames (0.3f);
		Assert.Same (host.Scene.MainMenu, CoreScreen.ActiveScreen);
	}

	[Fact]
	public void LanguageIsTheSavedOneElseTheSystemsElseEnglish () {
		// French is a supported system language, so the Play button reads Jouer.
		CultureInfo.CurrentUICulture = new CultureInfo ("fr-FR");
		Start ();
		Assert.Contains ("text: Jouer |", host.Describe ());
		// Japanese gets no translation and falls back to English.
		CultureInfo.CurrentUICulture = new CultureInfo ("ja-JP");
		Start ();
		Assert.Contains ("text: Play |", host.Describe ());
		// The culture is still ja-JP here, so the German label shows that a saved user_lang wins
		// over the system language.
		PlayerPrefs.SetString ("user_lang", "de");
		Start ();
		Assert.Contains ("text: Spielen |", host.Describe ());
	}

	[Fact]
	public void MenuButtonsOpenTheirScreensAndBackComesHome () {
		Start ();
		Assert.Contains ("tap: Play, About, Instructions, Settings\n", host.Describe ());
		foreach (string screen in new [] { "Difficulty", "About", "Instructions", "Settings" }) {
			// Only the Difficulty screen is opened by a button with another label, Play.
			host.Run ("tap " + (screen == "Difficulty" ? "Play" : screen));
			Assert.Equal (screen, CoreScreen.ActiveScreen.name);
			host.Run ("back");
			Assert.Same (host.Scene.MainMenu, CoreScreen.ActiveScreen);
		}
	}

	[Fact]
	public void BackOnTheMenuAsksBeforeQuitting () {
		Start ();
		// On the main menu, back opens the quit dialog instead of quitting; back while the dialog
		// shows only closes it, and quitting needs Yes.
		Assert.Contains ("dialog: QuitDialog\ntext: Quit the game? | Yes | No", Run ("back"));
		Assert.DoesNotContain ("dialog", Run ("tap No"));
		Assert.Contains ("dialog: QuitDialog", Run ("back"));
		Assert.DoesNotContain ("dialog", Run ("back"));
		Run ("back", "tap Yes");
		Assert.True (host.Quit);
	}

	[Fact]
	public void HardBoardsStayLockedUntilEnoughCoins () {
		// Mastering levels 1 to 50 earns 50 coins: 20 on 5X5, 20 on 6X6 and 10 on 7X7, which is
		// the 50/180 header.
		Master (1, 50);
		Start ();
		string screen = Run ("tap Play");
		Assert.Contains ("Choose difficulty | 50/180 | 5X5 | 20/20 | 6X6 | 20/20 | 7X7 | 10/20 | 8X8 | 0/20", screen);
		// 11X11 opens at 50 coins, so it is tappable. 12X12 and 13X13 still show their prices of
		// 100 and 150 and are left out of the tap list.
		Assert.Contains ("11X11 | 0/20 | 12X12 | 100 | 0/20 | 13X13 | 150 | 0/20", screen);
		Assert.Contains ("tap: 5x5, 6x6, 7x7, 8x8, 9x9, 10x10, 11x11\n", screen);
		DifficultyButton locked = host.Scene.Difficulty.GetComponentsInChildren<DifficultyButton> ().Single (b => b.name == "12x12");
		// A locked board is drawn at half alpha, and tapping it keeps the Difficulty screen
		// active.
		Assert.Equal (0.5f, locked.GetComponent<tk2dSprite> ().color.a);
		Run ("tap 12x12");
		Assert.Same (host.Scene.Difficulty, CoreScreen.ActiveScreen);
		Assert.Contains ("Hard 11X11", Run ("tap 11x11"));
	}

	[Fact]
	public void LevelScreenShowsEachLevelAndItsState () {
		PlayerPrefs.SetString ("user_lang", "fr");
		// Level 1 has five pairs, so a best of 5 earns the medal, a best of 9 only passes, and
		// levels with no best show NotPassed.
		PlayerPrefs.SetInt ("Level001.best", 5);
		PlayerPrefs.SetInt ("Level002.best", 9);
		Start ();
		string screen = Run ("tap Play", "tap 5x5");
		Assert.Contains ("text: Facile 5X5 | 1 | 2 | 3 |", screen);
		Assert.Contains ("tap: 1:Medal, 2:Passed, 3:NotPassed, 4:NotPassed,", screen);
		Assert.Contains (", 20:NotPassed\n", screen);
	}

	[Fact]
	public void DraggingJoinsAPairAndTheGameButtonsWork () {
		Start ();
		Run ("tap Play", "tap 5x5", "tap 1");
		// Joining the first pair along row 0 fills 5 of 25 cells, which is 20%, and counts one
		// move. Best shows - while nothing is saved, and stars mark pair ends.
		string screen = Run (Level1Row0);
		Assert.Contains ("Level 1 | Connections: 1/5 | Coverage: 20% | Moves: 1 Best: -", screen);
		Assert.Contains ("  1*   1   1   1  1*\n  2*   .   .   .  2*\n", screen);
		Assert.Contains ("Connections: 0/5 | Coverage: 0% | Moves: 0", Run ("tap Reset"));
		// Next and Prev load the neighbouring level, each starting from an empty board.
		Assert.Contains ("Level 2 | Connections: 0/4", Run ("tap Next"));
		Assert.Contains ("Level 1 | Connections: 0/5", Run ("tap Prev"));
		Assert.Contains ("screen: Settings", Run ("tap Settings"));
		Assert.Contains ("screen: Game", Run ("back"));
	}

	[Fact]
	public void FullCoverWithMoreMovesShowsTheCompletedDialogAndSavesTheBest () {
		Start ();
		// The partial drag of pair 1 is one move, the rest of Level1 adds four, and redoing pair 1
		// along row 0 adds a sixth. That gives 6 moves against 5 required, saved as the best.
		Run ("tap Play", "tap 5x5", "tap 1", "drag 0,0 0,1");
		Run (Level1.Skip (1).ToArray ());
		string screen = Run (Level1Row0);
		Assert.Contains ("dialog: CompletedDialog\ntext: Level completed! | Moves: 6 / Required: 5 | Continue", screen);
		Assert.Equal (6, PlayerData.GetLevelByNumber (1).Best);
		Assert.Contains ("text: Level 2 | Connections: 0/4 | Coverage: 0% | Moves: 0 Best: -", Run ("tap Continue"));
	}

	[Fact]
	public void JoinedPairsWithEmptyCellsAreNotCompleted () {
		Start ();
		Run ("tap Play", "tap 5x5", "tap 2");
		// The four drags cover 6 + 6 + 6 + 3 = 21 of 25 cells, which is 84%. All four pairs are
		// joined, but empty cells remain, so the best stays -1.
		string screen = Run ("drag 0,4 1,4 1,3 0,3 0,2 1,2", "drag 2,2 2,1 2,0 3,0 4,0 4,1", "drag 4,2 4,3 4,4 3,4 2,4 2,3", "drag 3,3 3,2 3,1");
		Assert.Contains ("dialog: NotCompletedDialog\ntext: Not completed: fill every cell", screen);
		Assert.Contains ("Connections: 4/4 | Coverage: 84%", screen);
		Assert.Equal (-1, PlayerData.GetLevelByNumber (2).Best);
		// Continue on this dialog returns to the same level rather than going on.
		Assert.Contains ("screen: Game\ntext: Level 2 |", Run ("tap Continue"));
	}

	[Fact]
	public void OneMovePerPairIsPerfectWithStarsAndBackGoesOn () {
		Start ();
		Run ("tap Play", "tap 5x5", "tap 1");
		// Level1 joins each of the five pairs with exactly one drag, which is what makes the
		// result perfect.
		string screen = Run (Level1);
		Assert.Contains ("dialog: PerfectDialog\ntext: Perfect! | Moves: 5 | Continue", screen);
		// The perfect result plays the star sound three times and leaves every Star effect at full
		// scale and full alpha.
		Assert.Equal (3, screen.Split ('\n').Count (l => l == "sound star"));
		Assert.All (host.Scene.Game.GetComponentsInChildren<CoreEffect> ().Where (e => e.name.StartsWith ("Star")),
			star => Assert.True (star.transform.localScale == Vector3.one && star.GetComponent<tk2dSprite> ().color.a == 1));
		Assert.True (PlayerData.GetLevelByNumber (1).isMastered);
		Assert.Contains ("text: Level 2 |", Run ("back"));
	}

	[Fact]
	public void NextGoesBackToTheLevelsWhenLockedOrLast () {
		Start ();
		// Level 120 is the last 10X10 level, and 11X11 is locked with no coins, so Next leads back
		// to the level screen. Level 180 is the last of all, so Next does the same.
		Run ("tap Play", "tap 10x10", "tap 120");
		Assert.Contains ("screen: Level\ntext: Medium 10X10", Run ("tap Next"));
		Master (1, 150);
		Run ("back", "tap 13x13", "tap 180");
		Assert.Contains ("screen: Level\ntext: Hard 13X13", Run ("tap Next"));
	}

	[Fact]
	public void SettingsTogglesAndLanguagesAreSaved () {
		Start ();
		Assert.Contains ("Settings | Language | English | Music | On | Sounds | On", Run ("tap Settings"));
		// Each toggle is written to preferences at once, as 0 when off and 1 when on.
		Assert.Contains ("Music | Off | Sounds | Off", Run ("tap Music", "tap Sounds"));
		Assert.Equal (new [] { 0, 0 }, new [] { PlayerPrefs.GetInt ("isMusic"), PlayerPrefs.GetInt ("isSounds") });
		Run ("tap Music", "tap Sounds");
		Assert.Equal (new [] { 1, 1 }, new [] { PlayerPrefs.GetInt ("isMusic"), PlayerPrefs.GetInt ("isSounds") });
		// Right steps through the languages starting from English and wraps back to it. Left from
		// English goes to Spanish, which also relabels the screen.
		foreach (string language in new [] { "fr", "de", "it", "pt", "es", "en" }) {
			Run ("tap Right");
			Assert.Equal (language, PlayerPrefs.GetString ("user_lang"));
		}
		Assert.Contains ("Ajustes | Idioma | Español", Run ("tap Left"));
		Assert.Equal ("es", PlayerPrefs.GetString ("user_lang"));
	}

	[Fact]
	public void AboutShowsTheBuildsVersion () {
		Start ();
		Assert.Contains ("text: About | Version: 1.0\n", Run ("tap About"));
	}

	[Fact]
	public void MusicFollowsTheScreenAndSoundsTheToggle () {
		Start ();
		// The game music starts after a level opens and a second has passed.
		Assert.Contains ("music game_music", Run ("tap Play", "tap 5x5", "tap 1", "wait 1"));
		// With sounds off, a drag on the board plays no sound at all.
		Run ("tap Settings", "tap Sounds", "tap Music", "back");
		Assert.DoesNotContain ("sound ", Run (Level1Row0));
		string screen = Run ("tap Settings", "tap Music");
		// Turning music back on plays the menu music, and the tap stays silent because sounds are
		// still off.
		Assert.Contains ("music menu_music", screen);
		Assert.DoesNotContain ("sound ", screen);
		// The first tap turns sounds back on, so the tap that follows is heard.
		Assert.Contains ("sound click", Run ("tap Sounds", "tap Sounds"));
	}

	[Fact]
	public void AvatarsComeAlive () {
		Start ();
		Run ("tap Play", "tap 5x5", "tap 1");
		// The first cell of level 1 is a pair end, and its avatar's mouth state tracks pressing,
		// joining and breaking the pair.
		GameCell start = host.Scene.GameArea.GetComponentsInChildren<GameCell> () [0];
		Assert.Equal (Mouth.StateType.OPEN_CLOSE, start.avatar.Mouth.State);
		// The fake input is set directly and one Player.Frame is run so the press is read.
		Input.mouseHeld = true;
		Input.mousePosition = Camera.main.WorldToScreenPoint (start.transform.position);
		Player.Frame ();
		Assert.Equal (Mouth.StateType.CLOSE_OPEN, start.avatar.Mouth.State);
		Input.mouseHeld = false;
		Player.Frame ();
		host.Run (Level1Row0);
		Assert.Equal (Mouth.StateType.CLOSE, start.avatar.Mouth.State);
		// This drag for pair 2 ends at 0,1 on pipe 1 and cuts it there, so pair 1 is open again.
		host.Run ("drag 1,0 1,1 0,1");
		Assert.Equal (Mouth.StateType.OPEN_CLOSE, start.avatar.Mouth.State);
		Transform eye = start.avatar.GetComponentsInChildren<oko> () [0].transform, lid = eye.GetChild (0).GetChild (0);
		bool pulsed = false, blinked = false, lidClosed = false;
		// Runs 480 frames and only requires each idle animation to happen at least once. The flags
		// are OR-ed, so one frame anywhere counts.
		for (int frame = 0; frame < 16 * 30; frame++) {
			Player.Frame ();
			pulsed |= start.avatar.transform.localScale.x < 0.99f;
			blinked |= eye.localScale.y < 0.5f;
			lidClosed |= lid.localPosition.y < -32;
		}
		Assert.True (pulsed && blinked && lidClosed);
	}

	[Fact]
	public void ASecondStartKeepsProgressSettingsAndLanguage () {
		Start ();
		// Sets French, turns sounds off and masters level 1 before restarting.
		Run ("tap Settings", "tap Right", "tap Sounds", "back", "tap Play", "tap 5x5", "tap 1");
		Run (Level1);
		// The path is assigned to itself before the restart. The checks below then need progress,
		// language and the sound toggle to survive that and a fresh Start.
		PlayerPrefs.Path = PlayerPrefs.Path;
		Start ();
		Assert.Contains ("tap: 1:Medal, 2:NotPassed", Run ("tap Play", "tap 5x5"));
		Assert.Contains ("Facile 5X5", host.Describe ());
		Assert.Equal (0, PlayerPrefs.GetInt ("isSounds", 1));
	}
}
