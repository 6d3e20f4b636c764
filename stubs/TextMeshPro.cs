// Stand-in for TextMeshPro's 3D text label (TMPro.TextMeshPro). It is not TextMeshPro: it holds the
// text and draws nothing.
using UnityEngine;

namespace TMPro {

	public class TextMeshPro : Behaviour {
		public string text = "";
	}
}
