/*
 * Setting State shows only states[value]. An out-of-range value hides every state and keeps the
 * old State.
 */
using UnityEngine;

public class CoreToggle : CoreButton {

	[SerializeField]
	private GameObject[] states;

	int state = -1;
	public int State {
		get { return this.state; }
		set {
			for (int i = 0; i < states.Length; i++) {
				if (i == value) {
					this.states [i].SetActive (true);
					this.state = value;
				} else {
					this.states [i].SetActive (false);
				}
			}
		}
	}
}
