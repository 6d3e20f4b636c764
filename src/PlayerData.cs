/*
 * Loads every LevelData asset under Levels once, in the static constructor, and sorts them by the
 * number in their names. Lookups and coin counts are then answered from that array, where a coin
 * is a mastered level.
 */
using System;
using System.Collections.Generic;

public static class PlayerData
{
	private static LevelData[] levels;

	static PlayerData(){
		levels = UnityEngine.Resources.LoadAll<LevelData>("Levels/");

		Array.Sort(levels, delegate(LevelData item1, LevelData item2) {
			return item1.Number.CompareTo(item2.Number);
		});
	}
	public static int TotalLevels{ get{ return levels.Length; } }
	
	public static LevelData[] GetLevelsByDifficulty(LevelData.LevelDifficulty difficulty){
		List<LevelData> res = new List<LevelData>();
		foreach (LevelData level in levels)
		{
			if (level.Difficulty == difficulty)
				res.Add(level);
		}
		return res.ToArray();
	}

	public static LevelData GetLevelByNumber(int number){
		// Numbers are 1-based positions in the sorted array, so number 1 is levels[0]. This
		// matches the name numbers only if they run 1, 2, 3 without gaps.
		return levels [number - 1];
	}

	// PLAYER DATA
	public static int GetTotalCoins(){
		int count = 0;
		foreach (LevelData level in levels) {
			if (level.isMastered)
				count ++;
		}
		return count;
	}

	public static int GetCoinsByDifficulty(LevelData.LevelDifficulty difficulty){
		int count = 0;
		foreach (LevelData level in levels) {
			if (level.Difficulty == difficulty && level.isMastered)
				count ++;
		}
		return count;
	}
}
