/*
 * Difficulty picker. Difficulties unlock by total collected coins, and each button opens the level
 * screen for its difficulty. Buttons are gathered and shuffled once in Awake. Each OnShow
 * refreshes and hides them, then pops them in one after another.
 */
using System.Collections;
using System;
using TMPro;
using UnityEngine;

public class DifficultyScreen : CoreScreen {

	public static bool IsUnlockedDifficulty (LevelData.LevelDifficulty difficulty) {
		if (PlayerData.GetTotalCoins() < RequiredForDifficulty (difficulty)) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// The thresholds are 50, 100 and 150, and any other difficulty needs 0, so it is always
	/// unlocked. For example, 120 coins unlock Hard11 and Hard12 but not Hard13.
	/// </summary>
	public static int RequiredForDifficulty (LevelData.LevelDifficulty difficulty) {
		switch (difficulty) {
		case LevelData.LevelDifficulty.Hard11:
			return 50;
		case LevelData.LevelDifficulty.Hard12:
			return 100;
		case LevelData.LevelDifficulty.Hard13:
			return 150;
		default:
			return 0;
		}
	}

	[SerializeField]
	private TextMeshPro collectedText;

	[SerializeField]
	private CoreScreen levelScreen;

	DifficultyButton[] difficultyButtons;

	protected override void OnAwake () {
		base.OnAwake ();

		this.difficultyButtons = GetComponentsInChildren <DifficultyButton> ();

		// Sorted by one random key per button, so the pop-in order comes out shuffled.
		float[] sortKeys = new float[difficultyButtons.Length];
		for (int i = 0; i < sortKeys.Length; i++) {
			sortKeys [i] = UnityEngine.Random.Range (0f, 1f);
		}
		Array.Sort (sortKeys, difficultyButtons);

		foreach (DifficultyButton difficultyButton in difficultyButtons) {
			difficultyButton.OnClick += (CoreButton sender) => {
				(this.levelScreen as LevelScreen).Show ((sender as DifficultyButton).Difficulty);
			};
		}		
	}

	protected override void OnShow () {
		base.OnShow ();

		this.collectedText.text = PlayerData.GetTotalCoins ().ToString () + "/" + PlayerData.TotalLevels.ToString ();

		foreach (DifficultyButton difficultyButton in difficultyButtons) {
			difficultyButton.Refresh ();
			difficultyButton.Hide ();
		}

		StartCoroutine (AnimButtonsShow ());
	}

	IEnumerator AnimButtonsShow () {
		// Waits 0.15 s before the first button, then 0.045 s between buttons; each button grows in
		// over about 0.25 s.
		yield return new WaitForSeconds (0.15f);

		foreach (DifficultyButton difficultyButton in difficultyButtons) {
			difficultyButton.Show (4);
			yield return new WaitForSeconds (0.045f);
		}
	}
}
