// Stand-in for 2D Toolkit (tk2dSprite, tk2dUIMask, tk2dUIItem, tk2dUIManager). It is not 2D Toolkit:
// sprites hold a colour and draw nothing; the manager turns a press and release on one item's
// collider into that item's message.
using UnityEngine;

public class tk2dSprite : Behaviour {
	public Color color = Color.white;
}

public class tk2dUIMask : Behaviour {
}

/// <summary>
/// A tappable item: a touch that presses and releases on its collider sends
/// SendMessageOnClickMethodName, with the item as argument, to sendMessageTarget.
/// </summary>
public class tk2dUIItem : Behaviour {
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName;
}

/// <summary>
/// Casts the touch from the main camera each frame; the nearest collider takes it.
/// </summary>
public class tk2dUIManager : MonoBehaviour {

	tk2dUIItem pressed;

	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			pressed = ItemAt (Input.mousePosition);
		} else if (Input.GetMouseButtonUp (0)) {
			tk2dUIItem released = ItemAt (Input.mousePosition);
			if (released != null && released == pressed && released.sendMessageTarget != null) {
				released.sendMessageTarget.SendMessage (released.SendMessageOnClickMethodName, released);
			}
			pressed = null;
		}
	}

	public static tk2dUIItem ItemAt (Vector3 screenPosition) {
		Ray ray = Camera.main.ScreenPointToRay (screenPosition);
		RaycastHit hit;
		if (Physics.Raycast (ray.origin, ray.direction, out hit, 1000f, -1)) {
			return hit.transform.GetComponent<tk2dUIItem> ();
		}
		return null;
	}
}
