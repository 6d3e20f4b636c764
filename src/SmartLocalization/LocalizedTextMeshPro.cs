using UnityEngine;
using TMPro;


namespace SmartLocalization {
/// <summary>
/// Localized text for TextMeshPro labels. Use this script on TextMeshPro game objects to localize them.
/// </summary>
[RequireComponent(typeof(TextMeshPro))]
public class LocalizedTextMeshPro : MonoBehaviour
{
	/// <summary>
	/// Set in Start; OnChangeLanguage must not run before Start.
	/// </summary>
	private TextMeshPro textObject;	// Reference to the TextMeshPro to localize
	
	/// <summary>
	/// Name of key to localize.
	/// </summary>
	public string localizedKey = "INSERT_KEY_HERE";
	
	// Use this for initialization
	void Start ()
	{
		textObject = GetComponent<TextMeshPro>();
		
		LanguageManager languageManager = LanguageManager.Instance;
		
		// Register the delegate to the change languages event so this game object is updated automatically.
		languageManager.OnChangeLanguage += OnChangeLanguage;
		
		// Sets the text right away, not only on a later change.
		OnChangeLanguage(languageManager);
	}

	void OnDestroy(){
		// Unsubscribes only while a manager exists, so a destroyed label leaves no handler that
		// would touch a missing textObject.
		if(LanguageManager.HasInstance)
			LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
	}
	
	/// <summary>
	/// Raises the change language event.
	/// </summary>
	/// <param name="thisLanguageManager">This language manager.</param>
	private void OnChangeLanguage(LanguageManager thisLanguageManager)
	{
		textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
	}
}
}
