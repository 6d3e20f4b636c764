/*
 * Checks the rules under the jobs: how drags build, trim and cut pipes, how moves and coverage are
 * counted, how dialogs stack, and how back walks down to quitting. A few facts also call dialog
 * and face components directly. Play opens a 5x5 level through the menus. Child reaches named
 * children, such as dialogs and the dimmer, that the menus never tap.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on: the board's paths, dialogs over dialogs, the back key, and the public
/// calls a caller makes.
/// </summary>
public class PlayTests : GameTest {

	void Play (int level) {
		Start ();
		Run ("tap Play", "tap 5x5", "tap " + level);
	}

	static T Child<T> (Component parent, string name) {
		// Only direct children are searched, and Single throws unless exactly one of them has the
		// name.
		return Enumerable.Range (0, parent.transform.childCount).Select (parent.transform.GetChild).Single (c => c.name == name).GetComponent<T> ();
	}

	[Fact]
	public void DraggingBackOrStartingOnAPipeTrimsIt () {
		Play (1);
		// Dragging back over its own cells shrinks the pipe to 0,0 and 0,1.
		Assert.Contains ("  1*   1   .   .  1*\n", Run ("drag 0,0 0,1 0,2 0,3 0,2 0,1"));
		Run ("drag 0,0 0,1 0,2 0,3");
		// A new drag that starts on the pipe at 0,2 trims it there, leaving 3 of 25 cells, or 12%.
		// It is still the same pair, so it is still one move.
		string screen = Run ("drag 0,2");
		Assert.Contains ("  1*   1   1   .  1*\n", screen);
		Assert.Contains ("Coverage: 12% | Moves: 1 ", screen);
	}

	[Fact]
	public void CrossingAPipeCutsItOnlyWhereTheDragEnds () {
		Play (1);
		Run (Level1Row0);
		// Pipe 2 passes over 0,2 and returns to 1,2, so pipe 1 is untouched because the drag does
		// not end on it.
		Assert.Contains ("  1*   1   1   1  1*\n  2*   2   2   .  2*\n", Run ("drag 1,0 1,1 1,2 0,2 1,2"));
		// Ending at 0,3 cuts pipe 1 back to 0,0 and 0,1. That leaves 2 + 5 = 7 cells, 28%, with no
		// pair joined.
		string screen = Run ("drag 1,0 1,1 1,2 0,2 0,3");
		Assert.Contains ("  1*   1   2   2  1*\n  2*   2   2   .  2*\n", screen);
		Assert.Contains ("Connections: 0/5 | Coverage: 28% | Moves: 2 ", screen);
	}

	[Fact]
	public void AMoveCountsOnlyWhenTheDragTakesAnotherPair () {
		Play (1);
		// Moves are counted at Level1Row0 (1), at drag 1,0 (2) and at drag 0,0 (3). Repeating row
		// 0 and continuing pair 2 from its pipe end add nothing.
		Assert.Contains ("Moves: 3 ", Run (Level1Row0, Level1Row0, "drag 1,0 1,1", "drag 1,1 1,2", "drag 0,0"));
	}

	[Fact]
	public void ARowEndIsNoNeighbourOfTheNextRowsStart () {
		Play (2);
		// Each drag stops before the jump between 2,0 and 1,4, so pipe 2 keeps 2,0 and pipe 1
		// keeps 1,4.
		string screen = Run ("drag 2,2 2,1 2,0 1,4", "drag 0,4 1,4 2,0");
		Assert.Contains ("   .   .  1*   .   1\n   2   2  2*  3*   .\n", screen);
	}

	[Fact]
	public void CoverageIsTheWholePercentOfCellsOnPipes () {
		Play (1);
		// Pair 5 stops at 4,3, short of its end, so 24 of 25 cells are covered (96%). With one
		// pair open, no dialog appears.
		string screen = Run (Level1.Take (4).Append ("drag 4,0 4,1 4,2 4,3").ToArray ());
		Assert.Contains ("Connections: 4/5 | Coverage: 96%", screen);
		Assert.DoesNotContain ("dialog", screen);
	}

	[Fact]
	public void ADialogOverAnotherHidesItUntilItCloses () {
		Play (1);
		FinalDialog completed = Child<FinalDialog> (host.Scene.Game, "CompletedDialog");
		FinalDialog notCompleted = Child<FinalDialog> (host.Scene.Game, "NotCompletedDialog");
		// The not-completed dialog opens over the completed one, which hides; the dimmer stays on.
		// Closing the top one brings back the one under it with its values intact.
		completed.Show (7, 5);
		host.Frames (1);
		notCompleted.Show ();
		host.Frames (1);
		Assert.Same (notCompleted, CoreDialog.ActiveDialog);
		Assert.False (completed.gameObject.activeSelf);
		Assert.True (Child<CoreDimm> (host.Scene.Game, "Dimm").gameObject.activeSelf);
		Assert.Contains ("dialog: CompletedDialog\ntext: Level completed! | Moves: 7 / Required: 5", Run ("tap Continue"));
		// Back on the completed dialog goes on to level 2 like Continue, and the dimmer turns off.
		string screen = Run ("back");
		Assert.Contains ("screen: Game\ntext: Level 2 |", screen);
		Assert.False (Child<CoreDimm> (host.Scene.Game, "Dimm").gameObject.activeSelf);
	}

	[Fact]
	public void BackClosesADialogThenGoesBackAndQuitsOnlyFromTheRoot () {
		Play (1);
		Child<FinalDialog> (host.Scene.Game, "NotCompletedDialog").Show ();
		// Back closes an open dialog before it leaves the screen.
		Assert.Contains ("screen: Game\n", Run ("wait 1", "back"));
		Assert.Contains ("screen: Level\n", Run ("back"));
		Run ("back");
		// Two Escape presses on consecutive frames from the difficulty screen still leave the main
		// menu showing.
		for (int frame = 0; frame < 2; frame++) {
			Input.keyPressed = KeyCode.Escape;
			Player.Frame ();
		}
		Assert.Contains ("screen: MainMenu\n", Run ("wait 1"));
		host = new Host ();
		// Back half a second in, while the splash shows, quits at once.
		host.Frames (0.5f);
		Run ("back");
		Assert.True (host.Quit);
	}

	[Fact]
	public void CompletedDialogShowsTheMovesUntilContinue () {
		Start ();
		// The object stays inactive while the component is added and wired, so its start-up runs
		// with movesText and buttonContinue already set.
		GameObject go = Scene.Obj ("Completed", host.Scene.MainMenu.transform, 0, 0, -2);
		go.SetActive (false);
		CompletedDialog dialog = Scene.Add<CompletedDialog> (go, "movesText", Scene.Text ("Moves", go.transform, 0, 0),
			"buttonContinue", host.Scene.Button<CoreButton> ("Continue", go.transform, 0, -250, "dialog.continue"));
		go.SetActive (true);
		dialog.Show (7);
		// The dialog sits on the main menu, so the menu's texts appear together with its own.
		Assert.Contains ("dialog: Completed\ntext: Play | About | Instructions | Settings | Moves: 7 | Continue", Run ("wait 1"));
		Run ("tap Continue");
		Assert.Null (CoreDialog.ActiveDialog);
		Assert.Equal (CoreDialog.Result.Close, dialog.ResultState);
	}

	[Fact]
	public void FaceScriptsAnimateWhenCalled () {
		Start ();
		var sprites = new [] { new Sprite (), new Sprite (), new Sprite () };
		GameObject face = new GameObject ("Face");
		SpriteRenderer renderer = face.AddComponent<SpriteRenderer> ();
		usta mouth = Scene.Add<usta> (face, "types", sprites);
		// After SetType, the sprite shows type 2 and reverts to type 1 after about a second. With
		// true passed, it still shows type 2 after 1.1 seconds.
		mouth.SetType (2);
		host.Frames (0.5f);
		Assert.Same (sprites [2], renderer.sprite);
		host.Frames (0.6f);
		Assert.Same (sprites [1], renderer.sprite);
		mouth.SetType (2, true);
		host.Frames (1.1f);
		Assert.Same (sprites [2], renderer.sprite);

		zrenicka pupil = new GameObject ("Pupil").AddComponent<zrenicka> ();
		host.Frames (0.1f);
		// A target far along x moves the pupil to 11 on x, keeping y at 2 and z at -1.
		pupil.LookAt (new Vector3 (100, 2, 0));
		Assert.True (pupil.transform.localPosition == new Vector3 (11, 2, -1));
		pupil.setType (zrenicka.Type.close);
		host.Frames (0.2f);
		Assert.True (pupil.transform.localPosition == new Vector3 (0, 3, -1));

		test eye = new GameObject ("Eye").AddComponent<test> ();
		eye.zmurk ();
		// zmurk squeezes the y scale below 0.2 at about 0.27 seconds and restores full scale by
		// 0.57.
		host.Frames (0.27f);
		Assert.True (eye.transform.localScale.y < 0.2f);
		host.Frames (0.3f);
		Assert.True (eye.transform.localScale == Vector3.one);
	}
}
