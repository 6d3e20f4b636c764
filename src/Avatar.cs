/*
 * Exposes an avatar's inspector-set color and Mouth read-only, while its click and connect sounds
 * are public fields.
 */
using UnityEngine;

public class Avatar : MonoBehaviour {

	[SerializeField]
	private Color color;

	public Color Color {
		get { return this.color; }
	}

	[SerializeField]
	public AudioClip clickSound;

	[SerializeField]
	public AudioClip connectSound;

	[SerializeField]
	private Mouth mouth;
	public Mouth Mouth {
		get { return this.mouth; }
	}
}
