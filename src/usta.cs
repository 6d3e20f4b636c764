/*
 * Swaps the sprite to types[type]. Sprite 2 reverts to sprite 1 after one second unless force is
 * set, and any new call cancels a pending revert.
 */
using UnityEngine;
using System.Collections;

public class usta : MonoBehaviour
{
	[SerializeField] private Sprite[] types;

	public void SetType(int type, bool force = false)
	{
		StopAllCoroutines ();

		(GetComponent<Renderer>() as SpriteRenderer).sprite = types [type];

		if (type == 2 && !force)
			StartCoroutine(WaitForSmile());
	}

	void Start ()
	{
	
	}

	private IEnumerator WaitForSmile()
	{
		yield return new WaitForSeconds (1f);
		(GetComponent<Renderer>() as SpriteRenderer).sprite = types [1];
	}
}
