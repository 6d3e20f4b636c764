/*
 * Stores a level's cell grid and difficulty, filled from raw bytes by SetRawData, and derives its
 * number, connection count and completion from them and from a best score kept in PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class LevelData : MonoBehaviour
{
	public enum LevelDifficulty
	{
		None	= 0 ,
		Easy5	= 5,
		Easy6	= 6,
		Easy7	= 7,
		Medium8 = 8,
		Medium9 = 9,
		Medium10 = 10,
		Hard11  = 11,
		Hard12  = 12,
		Hard13  = 13
	}
	
	[SerializeField] private byte[] cellsData;
	[SerializeField] private LevelDifficulty difficulty;
	
	public byte[] CellsData{ get{ return cellsData; } }
	public LevelDifficulty Difficulty{ get{ return difficulty; } }
	
	public int Size{ get{ return (int)difficulty; }}
	
	public int Number{ get{ 
		int n = 0;
		// Keeps only the digits of the object name, so "Level12" gives 12; a name with no digits
		// leaves n at 0.
		Int32.TryParse (Regex.Replace (name, "[\\D]", string.Empty), out n);
		return n; 
	}}
	
	public int TotalConnections{
		get{ 
			int count = 0;
			foreach (byte cell in cellsData) {
				if (cell > 0) count++;
			}
			// Nonzero cells are counted and halved with integer division, so 7 nonzero cells give
			// 3.
			return count/2; 
		}
	}
	
	public int Best{
		get{ 
			return PlayerPrefs.GetInt(name+".best", -1); 
		}
		set{
			PlayerPrefs.SetInt(name+".best", value); 
		}
	}
	
	public bool isCompleted{ get{ return Best >= TotalConnections; } }
	public bool isMastered{ get{ return Best == TotalConnections; } }
	
	public void SetRawData(byte[] data){
		// HEADER: [size.x][size.y]
		this.difficulty = (LevelDifficulty)data [0];
		this.cellsData = new byte[data [0] * data [1]];
		
		for (int i=2; i<data.Length; i++) {
			// Cells start after the two header bytes; nonzero values drop by 9, so 12 becomes 3,
			// while 0 stays 0.
			this.cellsData [i - 2] = data [i] > 0 ? (byte)(data [i] - 9) : data [i];
		}
	}
}
