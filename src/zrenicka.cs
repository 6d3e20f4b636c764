/*
 * Moves this object's local position. setType slides it toward (0, 3) over about 1/8 s, LookAt
 * snaps it to (0, 2) and then steps it up to 11 units toward a point, and Start places it at (0,
 * 3, -1).
 */
using UnityEngine;
using System.Collections;

public class zrenicka : MonoBehaviour
{
	public enum Type{
		open, close
	}

	public void setType(Type type)
	{
		StopAllCoroutines ();
		StartCoroutine (TypeAnim (type));
	}

	private IEnumerator TypeAnim(Type type)
	{		
		Vector3 startPos = transform.localPosition;
		Vector3 finalPos = startPos;

		switch (type) {
			case Type.open: finalPos = new Vector3(0, 3, startPos.z); break;
			case Type.close: finalPos = new Vector3(0, 3, startPos.z); break;
		}

		float t = 0;
		while( t <= 1f )
		{
			transform.localPosition = Vector3.Lerp( startPos, finalPos, t );
			yield return null;
			t += Time.deltaTime * 8f;
		}
		transform.localPosition = finalPos;
	}

	public void LookAt(Vector3 point)
	{
		StopAllCoroutines ();

		point.z = transform.position.z;
		transform.localPosition = new Vector3 (0, 2, transform.localPosition.z);
		// MoveTowards stops at the point when it is closer than 11 units, so the result never
		// passes it.
		transform.position = Vector3.MoveTowards (transform.position, point, 11f);
	}

	void Start ()
	{
		transform.localPosition = new Vector3 (0, 3, -1f);
	}
	
	void Update ()
	{			
	}
}
