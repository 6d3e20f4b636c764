using UnityEngine;

public class SceneController : MonoBehaviour {

	[SerializeField]
	private CoreScreen startScreen;

	void Awake () {
		CoreScreen[] coreScreens = GetComponentsInChildren <CoreScreen> ();
		foreach (CoreScreen screen in coreScreens) {
			screen.gameObject.SetActive (false);
		}

		SetAutoQualityLevel ();
	}

	void Start () {
		this.startScreen.Show ();
	}

	void SetAutoQualityLevel () {
		#if !(UNITY_EDITOR || UNITY_TIZEN)
		if (SystemInfo.graphicsMemorySize <= 128) {
			if (Screen.height <= 480) {
				QualitySettings.masterTextureLimit = 2;
			} else {
				QualitySettings.masterTextureLimit = 1;
			}
		} else if (SystemInfo.graphicsMemorySize <= 256) {
			if (Screen.height <= 720) {
				QualitySettings.masterTextureLimit = 1;
			} else {
				QualitySettings.masterTextureLimit = 0;
			}
		} else {
			QualitySettings.masterTextureLimit = 0;
		}
		#endif
	}
}
