/*
 * Keeps one shared Localization component that maps phrase keys to WidgetParams, loaded from an
 * XML language TextAsset. A language is looked up by name, first in the languages array and then
 * through Resources. Loading stores the asset name in PlayerPrefs "Language" and, during play,
 * broadcasts "Localize" through UIRoot. Awake restores the saved choice. Callers read text through
 * Get or Localize, which fall back to the key itself.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Mech.Util;
using ToolboxScripts.UI;

[ExecuteInEditMode]
public class Localization : MonoBehaviour{
	
	#region Private Variables
	
	// Singleton instance
	private static Localization mInstance;
    /// <summary>
    /// Only SetMappedDataHandler assigns this, and GetMappedData dereferences it, so the setter
    /// must run first.
    /// </summary>
    private UIMappedDataHandlerManager mappedDataHandlerManager;
	#endregion
	
	// Want to call it culture, but can't because of UnityEngine.CultureInfo
	public string startingLanguage = "English";
	public TextAsset[] languages;
	public TextAsset CurrentLanguageAsset;
	
	// List of localized strings
	public SortedDictionary<string, WidgetParams> Dictionary = new SortedDictionary<string, WidgetParams>();	
	
	/// <summary>
	/// Finds an existing component, or creates a "_Localization" object kept across scene loads.
	/// Every access reloads startingLanguage while the dictionary is empty.
	/// </summary>
	public static Localization instance{
		get{
			if (mInstance == null){
				mInstance = FindObjectOfType(typeof(Localization)) as Localization;
				if (mInstance == null){
					GameObject go = new GameObject("_Localization");
					DontDestroyOnLoad(go);
					mInstance = go.AddComponent<Localization>();
				}
			}
			if (mInstance.Dictionary.Count == 0){
				mInstance.LoadLanguage(mInstance.startingLanguage);
			}
			return mInstance;
		}
	}
	
	/// <summary>
	/// This returns the loaded asset's name, not the XML id. The setter reloads only when the name
	/// differs.
	/// </summary>
	public string currentLanguage
    {
		get{
			return CurrentLanguageAsset != null ? CurrentLanguageAsset.name : string.Empty;
		}
		set{
			if (currentLanguage != value){
				startingLanguage = value;
				LoadLanguage(value);
			}
		}
	}
    public string GetMappedData(string mappedDataHandlerName, object dataObject, string dataParam)
    {
        return mappedDataHandlerManager.GetMappedDataHandler(mappedDataHandlerName).GetValue(dataObject, dataParam);
    }
    public void SetMappedDataHandler(UIMappedDataHandlerManager mappedDataHandler)
    {
        mappedDataHandlerManager = mappedDataHandler;
    }
	// Sets the preferred startingLanguage if the player language changes
	void OnEnabled(){ 
			LoadLanguage(startingLanguage);
	}

	/// <summary>
	/// Localizes a given enum type that has TextAnnotation.
	/// </summary>
	public static string GetLocalizedText(Enum localizedEnum){
		// Uses the enum member's name as key, skips the " Mobile" lookup, and throws
		// KeyNotFoundException for a missing key instead of falling back.
		return instance.Dictionary[localizedEnum.ToString()].Phrase;
	}
	
	/// <summary>
	/// Gets all the translation keys.
	/// </summary>
	public List<string> GetKeys(){
		return new List<string>(Dictionary.Keys);
	}
	
	#region Private Methods
	
	/// <summary>
	/// Loads the language from TextAsset
	/// </summary>
	/// <param name='language'>
	/// The name of the language to load
	/// </param>
	private void LoadLanguage(string language)
    {
		// On a null or empty name, or when no asset is found, the dictionary is emptied and the
		// saved preference is removed.
		if (!string.IsNullOrEmpty(language))
        {
            if (languages != null)
            {
                for (int i = 0, imax = languages.Length; i < imax; ++i)
                {
                    TextAsset asset = languages[i];

                    if (asset != null && asset.name == language)
                    {
                        Debug.Log("Loading language: " + language);
                        Load(asset);
                        return;
                    }
                }
            }

            TextAsset txt = Resources.Load(language, typeof(TextAsset)) as TextAsset;

            if (txt != null)
            {
                Load(txt);
                return;
            }
        }
        Dictionary.Clear();
        PlayerPrefs.DeleteKey("Language");
	}
	
	private void Awake(){
		if (mInstance == null){
			mInstance = this;
			DontDestroyOnLoad(gameObject);
			
			// Only the first instance restores the saved choice. If that load fails,
			// currentLanguage reads empty and the first listed asset is tried.
			currentLanguage = PlayerPrefs.GetString("Language", startingLanguage);
            if (string.IsNullOrEmpty(currentLanguage) && languages != null && languages.Length > 0)
            {
                currentLanguage = languages[0].name;
            }
		}
	}

	private void OnEnable(){ 
		if (mInstance == null) mInstance = this; 
	}
	private void OnDestroy() { 
		if (mInstance == this) mInstance = null;
	}

	/// <summary>
	/// Loads the language from the given TextAsset
	/// </summary>
	/// <param name='asset'>
	/// The TextAsset holding the language file
	/// </param>
	void Load(TextAsset asset)
    {
		// This must precede ReadLanguageFile, which compares XML ids with currentLanguage, i.e.
		// this asset's name. So the file's Language id must equal the asset name.
		CurrentLanguageAsset = asset;
		PlayerPrefs.SetString("Language", CurrentLanguageAsset.name);
		// A file without a matching Language yields an empty dictionary rather than null.
		Dictionary = ReadLanguageFile(asset) ?? new SortedDictionary<string, WidgetParams>();
		
		if(Application.isPlaying) UIRoot.Broadcast("Localize");
	}

	SortedDictionary<string, WidgetParams> ReadLanguageFile(TextAsset asset)
    {
        XMLInStream stream = new XMLInStream(asset.text);
		SortedDictionary<string, WidgetParams> output = null;

		stream.List("Language", (languageStream) => {
			string id;
			languageStream.Attribute("id", out id);
			// If several entries carry the id, the last one read wins.
			if(id == currentLanguage)
            {
				output = ReadOneLanguage(languageStream);
			}
		});
		if(output == null)
        {
			Debug.LogError(currentLanguage + " language not found in file: " + asset.name);
		}
        else
        {
			Debug.Log("Loaded " + output.Count + " phrases from " + asset.name);
		}
		return output;
	}

	SortedDictionary<string, WidgetParams> ReadOneLanguage(XMLInStream stream)
    {
		SortedDictionary<string, WidgetParams> output = new SortedDictionary<string, WidgetParams>();
		stream.List("Phrase", (phraseStream) => {
			string key, phrase;
			phraseStream.Attribute("key", out key).Content(out phrase);
			//parse transform information
			if(phraseStream.Has("Transform")){
				Vector3 position = Vector3.zero;
				Vector3 scale = Vector3.one;
				phraseStream.Start("Transform")
					.Content("Position", ref position)
					.Content("Scale", ref scale)
					.End();
				output.Add(key, new WidgetParams(key, phrase, position, scale));
			}else{
				output[key] = new WidgetParams(key, phrase);
			}
		});
		return output;
	}
	
	/// <summary>
	/// Get the specified label when the language is set at runtime
	/// </summary>
	public string Get(string key) {
		WidgetParams widgetParams;
		// A " Mobile" variant takes precedence: Get("Play") first tries "Play Mobile", then
		// "Play", and otherwise returns "Play" unchanged.
		if(Dictionary.TryGetValue(key + " Mobile", out widgetParams)){
			return widgetParams.Phrase;
		}else if(Dictionary.TryGetValue(key, out widgetParams)){
			return widgetParams.Phrase;
		}
		else{
			return key;
		}
	}
	
	public void AddWidget(WidgetParams widgetParam){
		// Replaces any existing entry with the same key.
		Dictionary[widgetParam.Key] = widgetParam;
	}
	
	#endregion
	
	#region static methods
	
	/// <summary>
	/// Localize the specified key using a reference to the instance.
	/// </summary>
	static public string Localize(string key){
		// Reading instance can create the component and load startingLanguage before the lookup.
		return (instance != null) ? instance.Get(key) : key;
	}
	#endregion
	
}

public class WidgetParams{
	public readonly string Key;
	public string Phrase;
	public readonly Vector3 Position;
	public readonly Vector3 Scale;

	public WidgetParams(string key, string phrase){
		Key = key;
		Phrase = phrase;
		
		// by default zero and one
		Position = Vector3.zero;
		Scale = Vector3.one;
	}

	public WidgetParams(string phrase){
		Key = phrase.UpperUnderScore().RemoveAllButLettersAndUnderscores();
		Phrase = phrase;
		
		// by default zero and one
		Position = Vector3.zero;
		Scale = Vector3.one;
	}
	
	public WidgetParams(string key, string phrase, Vector3 position, Vector3 scale){
		Key = key;
		Phrase = phrase;
		Position = position;
		Scale = scale;
	}

	public WidgetParams(string phrase, Vector3 position, Vector3 scale){
		Key = phrase.UpperUnderScore().RemoveAllButLettersAndUnderscores();
		Phrase = phrase;
		Position = position;
		Scale = scale;
	}

	public bool HasTransform{
		get{
			// True only when a transform differs from the defaults, so a Transform element holding
			// zero and one reports false.
			return Position != Vector3.zero || Scale != Vector3.one;
		}
	}
}
