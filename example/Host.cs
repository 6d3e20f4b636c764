using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;

/// <summary>
/// The Unity player's part: runs frames, turns commands into touches and the back key, and tells
/// what the screen shows.
/// </summary>
public class Host {

	/// <summary>
	/// How long each command lets the animations run before the screen is described.
	/// </summary>
	public const float SettleSeconds = 1.5f;

	public readonly Scene Scene;
	public bool Quit { get; private set; }

	public Host () {
		Player.Clear ();
		AudioSource.Played.Clear ();
		Input.mouseHeld = false;
		Application.quitting += () => Quit = true;
		Scene = new Scene ();
	}

	public void Frames (float seconds) {
		for (int i = 0; i < Math.Round (seconds / Time.deltaTime) && !Quit; i++) {
			Player.Frame ();
		}
	}

	/// <summary>
	/// tap NAME, drag R,C R,C ..., back, wait SECONDS.
	/// </summary>
	public void Run (string line) {
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words [0]) {
		case "tap":
			Tap (string.Join (" ", words.Skip (1)));
			break;
		case "drag":
			Drag (words.Skip (1).ToArray ());
			break;
		case "back":
			Input.keyPressed = KeyCode.Escape;
			Player.Frame ();
			break;
		case "wait":
			Frames (float.Parse (words [1], CultureInfo.InvariantCulture));
			return;
		default:
			throw new ArgumentException ("unknown command: " + line);
		}
		Frames (SettleSeconds);
	}

	/// <summary>
	/// Presses and releases on the named object (or the one labelled so), through the same
	/// raycast as a finger.
	/// </summary>
	public void Tap (string name) {
		GameObject target = Visible ().FirstOrDefault (go => go.GetComponent<tk2dUIItem> () != null && (go.name == name || Label (go) == name));
		if (target == null) {
			throw new ArgumentException ("nothing named " + name);
		}
		Touch (new [] { target });
	}

	/// <summary>
	/// Presses on the first cell, moves through the others a frame each, releases.
	/// </summary>
	public void Drag (params string[] cells) {
		if (!Scene.Game.gameObject.activeInHierarchy) {
			throw new ArgumentException ("no board on the screen");
		}
		int size = Scene.GameArea.levelResource.Size;
		Touch (cells.Select (cell => {
			int[] rc = cell.Split (',').Select (int.Parse).ToArray ();
			return Scene.GameArea.transform.GetChild (rc [0] * size + rc [1]).gameObject;
		}).ToArray ());
	}

	void Touch (GameObject[] path) {
		Input.mouseHeld = true;
		foreach (GameObject go in path) {
			Input.mousePosition = ScreenPoint (go);
			Player.Frame ();
		}
		Input.mouseHeld = false;
		Player.Frame ();
	}

	static Vector3 ScreenPoint (GameObject go) {
		return Camera.main.WorldToScreenPoint (go.transform.position);
	}

	/// <summary>
	/// The scene's objects that are active, parents first.
	/// </summary>
	IEnumerable<GameObject> Visible () {
		var stack = new Stack<Transform> ();
		stack.Push (Scene.Root.transform);
		while (stack.Count > 0) {
			Transform t = stack.Pop ();
			if (t.gameObject.activeInHierarchy) {
				yield return t.gameObject;
				for (int i = t.childCount - 1; i >= 0; i--) {
					stack.Push (t.GetChild (i));
				}
			}
		}
	}

	static string Label (GameObject go) {
		return go.GetComponentsInChildren<TextMeshPro> ().Select (t => t.text).FirstOrDefault ();
	}

	/// <summary>
	/// What a touch on the object would reach: the object itself, unless something is in front.
	/// </summary>
	IEnumerable<string> Tappable () {
		foreach (GameObject go in Visible ()) {
			tk2dUIItem item = go.GetComponent<tk2dUIItem> ();
			if (item != null && tk2dUIManager.ItemAt (ScreenPoint (go)) == item) {
				// Copies made at run time are told apart by their label and the sprites they show.
				yield return go.name.EndsWith ("(Clone)") ? Label (go) + ":" + string.Join ("/", Enumerable.Range (0, go.transform.childCount)
					.Select (go.transform.GetChild).Where (c => c.gameObject.activeSelf && c.GetComponent<tk2dSprite> () != null).Select (c => c.name)) : go.name;
			}
		}
	}

	public string Describe () {
		var s = new StringBuilder ("screen: " + (CoreScreen.ActiveScreen != null ? CoreScreen.ActiveScreen.name : "-"));
		if (CoreDialog.ActiveDialog != null) {
			s.Append ("   dialog: " + CoreDialog.ActiveDialog.name);
		}
		s.AppendLine ();
		s.AppendLine ("text: " + string.Join (" | ", Visible ().Select (go => go.GetComponent<TextMeshPro> ()).Where (t => t != null && t.text != "").Select (t => t.text.Replace ("\n", " / "))));
		s.AppendLine ("tap: " + string.Join (", ", Tappable ()));
		if (Scene.Game.gameObject.activeInHierarchy) {
			GameCell[] cells = Scene.GameArea.GetComponentsInChildren<GameCell> ();
			int size = Scene.GameArea.levelResource.Size;
			for (int row = 0; row < size; row++) {
				s.AppendLine (string.Concat (cells.Skip (row * size).Take (size).Select (c => Mark (c).PadLeft (4))));
			}
		}
		foreach (string played in AudioSource.Played) {
			s.AppendLine (played.StartsWith ("sound ") ? played : played.Replace ("play ", "music ").Replace ("stop ", "music stopped: "));
		}
		AudioSource.Played.Clear ();
		return s.ToString ();
	}

	/// <summary>
	/// n* for avatar n, n for a cell whose pipe leads back to avatar n, . for an empty cell.
	/// </summary>
	static string Mark (GameCell cell) {
		if (cell.Type == GameCell.CellType.Avatar) {
			return (cell.AvatarIndex + 1) + "*";
		}
		GameCell c = cell;
		for (int steps = 0; c.PrevCell != null && c.Type == GameCell.CellType.Empty && steps < 200; steps++) {
			c = c.PrevCell;
		}
		return c.Type == GameCell.CellType.Avatar ? (c.AvatarIndex + 1).ToString () : ".";
	}
}
