/*
 * zmurk logs an error message and starts a coroutine that shrinks the Y scale from 1 to 0 and back
 * again, each half taking about 0.25 s at a rate of 4 per second.
 */
using UnityEngine;
using System.Collections;

public class test : MonoBehaviour 
{
	public void zmurk()
	{
		Debug.LogError ("tu");
		StartCoroutine (AnimZmurk ());
	}
	
	private IEnumerator AnimZmurk()
	{
		float t = 0;
		while( t < 1f )
		{
			transform.localScale = new Vector3( 1, Mathf.Lerp(1, 0, t), 1 );
			yield return null;
			t += 4f * Time.deltaTime;
		}

		t = 0;
		while( t < 1f )
		{
			transform.localScale = new Vector3( 1, Mathf.Lerp(0, 1, t), 1 );
			yield return null;
			t += 4f * Time.deltaTime;
		}

		transform.localScale = Vector3.one;
	}
	void Start () {
	
	}
	

	void Update () {
	
	}
}
