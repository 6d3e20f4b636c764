using UnityEngine;

/// <summary>
/// The avatar's mouth: one state object for each StateType, in the enum's order.
/// </summary>
public class Mouth : CoreToggle {

	public enum StateType {
		CLOSE_OPEN,
		OPEN_CLOSE,
		CLOSE,
	}

	public new StateType State {
		get { return (StateType)base.State; }
		set { base.State = (int)value; }
	}
}
