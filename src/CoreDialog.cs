/*
 * Slide-in dialogs, with at most one shown, tracked by the static ActiveDialog. Calling Show while
 * another dialog is active makes the new dialog that one's NextDialog and hides the active one.
 * When the slide-off ends, the next dialog opens and is linked back through PrevDialog, so closing
 * it reopens the dialog it replaced. Setting ResultState, as Close does, hides the dialog.
 */
using System.Collections;
using UnityEngine;

public class CoreDialog : MonoBehaviour {

	public enum State {
		Off,
		SlidingOn,
		On,
		SlidingOff
	}

	public enum Result {
		None,
		Close,
		Play,
		Exit,
	}

	public delegate void OnStatusChangedEventHandler (CoreDialog sender);
	public event OnStatusChangedEventHandler OnStatusChanged;

	const float SHOWSPEED = 4;
	const float HIDESPEED = 5;

	[SerializeField]
	protected CoreDimm dimm;

	[SerializeField]
	private AudioClip slideOnSound;

	[SerializeField]
	private AudioClip slideOffSound;

	State currentState;
	public State CurrentState {
		get { return currentState; }
		private set {
			if (currentState != value) {
				currentState = value;
				if (OnStatusChanged != null) {
					OnStatusChanged (this);
				}
			}
		}
	}

	Result resultState;
	public Result ResultState {
		get { return resultState; }
		protected set {
			resultState = value;
			Hide ();
		}
	}

	public static CoreDialog ActiveDialog {
		get; private set;
	}

	static CoreDialog () {
		ActiveDialog = null;
	}

	Vector3 slideOnPosition;
	Vector3 slideOffPosition;

	CoreDialog NextDialog;
	CoreDialog PrevDialog;

	bool isInitialized = false;

	void Awake () {
		OnAwake ();
	}

	protected virtual void OnAwake () {
	}

	void Start () {
		OnStart ();
	}

	protected virtual void OnStart () {
	}

	public virtual void Show () {
		if (!isInitialized) {
			slideOnPosition = transform.localPosition;
			// The off position is 960 units above the on position captured on the first Show.
			slideOffPosition = slideOnPosition + Vector3.up * 960f;
			isInitialized = true;
		}

		if (ActiveDialog != this) {
			if (ActiveDialog != null) {
				ActiveDialog.NextDialog = this;
				ActiveDialog.Hide ();
			} else {
				// Calls while sliding are ignored; only a dialog in the Off state starts showing.
				if (CurrentState == State.Off) {
					if (dimm != null) {
						dimm.Show (SHOWSPEED);
					}

					resultState = Result.None;

					ActiveDialog = this;
					CurrentState = State.SlidingOn;

					gameObject.SetActive (true);
					CoreAudio.PlaySound (slideOnSound);

					StartCoroutine (AnimShow ());

					OnShow ();
				}
			}
		}
	}

	protected virtual void OnShow () {
	}

	protected virtual void OnShown () {
	}

	IEnumerator AnimShow () {
		float t = 0;
		while (t < 1) {
			transform.localPosition = myTween.easeOutBack (slideOffPosition, slideOnPosition, t);
			yield return null;
			// SHOWSPEED 4 makes the slide-in last about 0.25 s; HIDESPEED 5 makes the slide-out
			// last about 0.2 s.
			t += SHOWSPEED * Time.deltaTime;
		}
		transform.localPosition = slideOnPosition;

		CurrentState = State.On;
		OnShown ();
	}

	public virtual void Close () {
		ResultState = Result.Close;
	}

	public void Hide () {
		StartCoroutine (AnimHide ());
	}

	IEnumerator AnimHide () {
		// A Hide called during the slide-in waits for it to finish, so the two animations never
		// overlap.
		while (CurrentState != State.On) {
			yield return null;
		}
			
		if (dimm != null) {
			// Result None means this dialog is making way for NextDialog; any other result means
			// PrevDialog will reappear. Either way, the dimm fades only when that dialog has no
			// dimm of its own.
			if (ResultState == Result.None) {
				if (NextDialog == null || NextDialog.dimm == null) {
					dimm.Hide (HIDESPEED);
				}
			} else {
				if (PrevDialog == null || PrevDialog.dimm == null) {
					dimm.Hide (HIDESPEED);
				}
			}
		}

		CoreAudio.PlaySound (slideOffSound);

		CurrentState = State.SlidingOff;
		float t = 0;
		while (t < 1) {
			transform.localPosition = myTween.easeInBack (slideOnPosition, slideOffPosition, t);
			yield return null;
			t += HIDESPEED * Time.deltaTime;
		}
		transform.localPosition = slideOffPosition;

		ActiveDialog = null;
		gameObject.SetActive (false);
		CurrentState = State.Off;

		if (PrevDialog != null) {
			PrevDialog.Show ();
			PrevDialog = null;
		} else {
			if (NextDialog != null) {
				// Example: with A open, B.Show() makes A slide off, sets B.PrevDialog to A and
				// opens B. A later B.Close() reopens A.
				if (NextDialog.PrevDialog == null) {
					NextDialog.PrevDialog = this;
				} else {
					PrevDialog = null;
				}
				NextDialog.Show ();
				NextDialog = null;
			}
		}
	}
}
