/*
 * Animates a mask's local Y. Zmurk waits until canZmurk is true, slides the mask to Y = -64 and
 * then back to the level set by type, with each slide taking about 1/8 s.
 */
using UnityEngine;
using System.Collections;

public class viecko : MonoBehaviour
{
	[SerializeField] tk2dUIMask mask;
	private float type;
	private bool canZmurk = true;

	public void SetType(float type)
	{
	}

	private IEnumerator MaskAnim(float type)
	{		
		Vector3 startPos = mask.transform.localPosition;
		// Y is (type - 1) * 64, so type 0 gives -64 and type 1 gives 0.
		Vector3 finalPos = new Vector3 (startPos.x, ((type-1f)*64f), startPos.z);

		float t = 0;
		while( t <= 1f )
		{
			mask.transform.localPosition = Vector3.Lerp( startPos, finalPos, t );
			yield return null;
			t += Time.deltaTime * 8f;
		}
		mask.transform.localPosition = finalPos;

		canZmurk = true;
	}

	public void Zmurk()
	{
		StartCoroutine (ZmurkAnim ());
	}
	
	private IEnumerator ZmurkAnim()
	{
		while (!canZmurk)
			yield return null;

		yield return StartCoroutine(MaskAnim (0f));
		yield return StartCoroutine(MaskAnim (type));
	}

	void Start ()
	{
		type = 1f;
		mask.transform.localPosition = 
			new Vector3 (mask.transform.localPosition.x, 0, mask.transform.localPosition.z);
	}

	void Update ()
	{
	}
}
