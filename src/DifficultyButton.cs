/*
 * Difficulty tile. Refresh shows collected coins over the level count for its difficulty and greys
 * the tile out while it is locked.
 */
using UnityEngine;

public class DifficultyButton : CoreButton {

	[SerializeField]
	private LevelData.LevelDifficulty difficulty;
	public LevelData.LevelDifficulty Difficulty {
		get { return this.difficulty; }
	}

	[SerializeField]
	private tk2dSprite locked;

	[SerializeField]
	private TMPro.TextMeshPro collectedText;

	[SerializeField]
	private TMPro.TextMeshPro requiredText;

	public void Refresh () {
		this.collectedText.text = PlayerData.GetCoinsByDifficulty (this.difficulty).ToString () + "/" + PlayerData.GetLevelsByDifficulty (this.difficulty).Length.ToString (); 
		// Locked tiles show the required coin total, turn half transparent and have their collider
		// disabled.
		if (DifficultyScreen.IsUnlockedDifficulty (difficulty)) {
			this.locked.gameObject.SetActive (false);
			GetComponent <tk2dSprite> ().color = Color.white;
			GetComponent <Collider> ().enabled = true;
		} else {
			this.locked.gameObject.SetActive (true);
			this.requiredText.text = DifficultyScreen.RequiredForDifficulty (this.difficulty).ToString ();
			GetComponent <tk2dSprite> ().color = new Color(1, 1, 1, 0.5f);
			GetComponent <Collider> ().enabled = false;
		}
	}
}
