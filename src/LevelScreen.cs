/*
 * Shows the level-selection grid for one difficulty. Show sets a localized header, rebuilds the
 * buttons with one per level of that difficulty from PlayerData, then calls the parameterless
 * Show. OnShow refreshes and hides every button and starts a coroutine that reveals them one at a
 * time. Clicking a button opens the game screen with that button's level.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using TMPro;

public class LevelScreen : CoreScreen
{
	[SerializeField] private TextMeshPro header;
	[SerializeField] private GameObject levelContainer;
	[SerializeField] private LevelButton levelButtonPrefab;
	
	[SerializeField] private CoreScreen gameScreen;

	private List<LevelButton> levelButtons = new List<LevelButton>();
	
	/// <summary>
	/// Looks the level up by its 1-based number and defers to the difficulty check, so a level is
	/// unlocked exactly when its difficulty is.
	/// </summary>
	public static bool IsUnlockedLevel(int level){
		return IsUnlockedLevel(PlayerData.GetLevelByNumber (level));
	}

	public static bool IsUnlockedLevel(LevelData level){
		return DifficultyScreen.IsUnlockedDifficulty (level.Difficulty);
	}
	
	public void Show(LevelData.LevelDifficulty difficulty){
		// Difficulties without a case, such as None, leave the header text unchanged.
		switch (difficulty) {
			case LevelData.LevelDifficulty.Easy5:
				header.text = LanguageManager.Instance.GetTextValue("easy")+ " 5X5";
			break;
			
			case LevelData.LevelDifficulty.Easy6:
				header.text = LanguageManager.Instance.GetTextValue("easy")+ " 6X6";
			break;
			
			case LevelData.LevelDifficulty.Easy7:
				header.text = LanguageManager.Instance.GetTextValue("easy")+ " 7X7";
			break;
			
			case LevelData.LevelDifficulty.Medium8:
				header.text = LanguageManager.Instance.GetTextValue("medium")+ " 8X8";
			break;
			
			case LevelData.LevelDifficulty.Medium9:
				header.text = LanguageManager.Instance.GetTextValue("medium")+ " 9X9";
			break;
			
			case LevelData.LevelDifficulty.Medium10:
				header.text = LanguageManager.Instance.GetTextValue("medium")+ " 10X10";
			break;
			
			case LevelData.LevelDifficulty.Hard11:
				header.text = LanguageManager.Instance.GetTextValue("hard")+ " 11X11";
			break;
			
			case LevelData.LevelDifficulty.Hard12:
				header.text = LanguageManager.Instance.GetTextValue("hard")+ " 12X12";
			break;
			
			case LevelData.LevelDifficulty.Hard13:
				header.text = LanguageManager.Instance.GetTextValue("hard")+ " 13X13";
			break;
		}

		// Buttons are rebuilt before the screen is shown, so OnShow refreshes and animates the new
		// set.
		GenerateLevelButtons (difficulty);
		Show ();
	}

	protected override void OnShow ()
	{
		base.OnShow ();
		foreach (LevelButton button in this.levelButtons){
			button.Refresh();
			button.Hide();
		}
		StartCoroutine (AnimButtonsShow ());
	}

	private IEnumerator AnimButtonsShow(){
		// Buttons appear 0.015 s apart after a 0.15 s pause; with 25 buttons the last one starts
		// about 0.51 s in.
		yield return new WaitForSeconds(0.15f);

		foreach (LevelButton button in this.levelButtons){
			button.Show(4f);
			yield return new WaitForSeconds(0.015f);
		}
	}

	private void GenerateLevelButtons(LevelData.LevelDifficulty difficulty){
		foreach (LevelButton button in levelButtons)
		{
			Destroy(button.gameObject);
		}
		
		levelButtons.Clear ();
		
		LevelData[] levels = PlayerData.GetLevelsByDifficulty(difficulty);
		foreach (LevelData level in levels)
		{
			// Placement uses the count before insertion: column is count % 5 and row is count / 5,
			// each shifted by 2 so a 5x5 block is centred on the container. The 7th level (count
			// 6) lands at column 1, row 1, which is one step left of and one step above the
			// centre.
			float x = levelContainer.transform.position.x + ((levelButtons.Count % 5)-2)*(LevelButton.SIZE + LevelButton.MARGIN);
			float y = levelContainer.transform.position.y - ((levelButtons.Count / 5)-2)*(LevelButton.SIZE + LevelButton.MARGIN);
			LevelButton newLevelButton = Instantiate(levelButtonPrefab,  new Vector3(x,y,levelContainer.transform.position.z), Quaternion.identity);
			newLevelButton.transform.parent = levelContainer.transform;
			newLevelButton.Init(level);
			newLevelButton.OnClick += delegate(CoreButton sender) {
				(gameScreen as GameScreen).Show((sender as LevelButton).LevelResource);
			};
			// Inserting at a random index shuffles the list, so the reveal order differs from the
			// grid order; positions are already fixed from the count.
			levelButtons.Insert(UnityEngine.Random.Range(0, levelButtons.Count), newLevelButton);
			x += LevelButton.SIZE + LevelButton.MARGIN;
		}
	}
}
