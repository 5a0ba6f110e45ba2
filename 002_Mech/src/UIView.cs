/*
 * Indexes the UIElement components under this object by element id and offers chainable setters
 * and getters that find elements by an enum value, or by any object whose ToString text equals an
 * id. Awake builds the index. The walk stops below any child that has its own UIView, so a nested
 * view keeps its own elements and is reached through GetSubView, which also passes it this view's
 * HbgResources. Nearly every accessor goes through TryGetElements, which returns an empty list for
 * an unknown id, so the looping setters then do nothing while the methods that read element 0
 * throw. The editor-side methods turn the collected ids into a generated enum named ViewName plus
 * "Element".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System;
using Mech;
using System.Text;
using Mech.AssetBundle;
using Mech.UI.Localization;
using Mech.Util;
using Toolbox.Util;
using Toolbox.Util.Resources;
using ToolboxScripts.UI;

/// <summary>
/// ExecuteInEditMode makes Awake run in the editor as well, so the index also exists there.
/// BuildViewEnum reads the index field directly and needs PopulateElements or Awake to have run
/// first.
/// </summary>
[ExecuteInEditMode]
public class UIView : MonoBehaviour {
	/// <summary>
	/// Namespace handed to UIViewEnumGenerator for every enum generated here.
	/// </summary>
	private const string ProjectNamespace = "Mech"; 
    public string ViewName;
	
	/// <summary>
	/// Set once in Awake to the executing assembly's type whose name equals ViewName; it stays null
	/// when ViewName is empty or no such type exists.
	/// </summary>
	private Type enumType;
	/// <summary>
	/// Maps each element id to every element carrying it, in walk order. Duplicates are kept, and
	/// the single-element accessors use the first one found.
	/// </summary>
	private Dictionary<string, List< UIElement> > elementsById;
	
	public HBGResources HbgResources;

	// only do this for the root view
	public void PopulateElements() {
		// Replaces any earlier map, so calling this again picks up added or removed children
		// instead of appending duplicates.
		elementsById = new Dictionary<string, List<UIElement>>();
		PopulateElementMaps(transform);
	}
	
	/// <summary>
	/// Fills the map lazily on first use. TryGetElements reads the field itself, so it still
	/// returns empty lists until the map has been filled.
	/// </summary>
	private Dictionary<string, List< UIElement> > ElementsById {
		get {
			if( elementsById == null ) {
				PopulateElements();
			}
			return elementsById;
		}
	}
	
	/// <summary>
	/// Depth-first walk in child order. For root &gt; A(UIElement "btn") &gt; B(UIView with
	/// UIElement "sub") &gt; C(UIElement "x"), the map gets "btn" and "sub" but not "x".
	/// </summary>
	private void PopulateElementMaps(Transform parentTransform) {
		foreach( Transform childTransform in parentTransform ) {
			UIElement uiElement = childTransform.GetComponent<UIElement>();
			if( uiElement != null ) {
				List<UIElement> uiElements;
				if(!elementsById.TryGetValue(uiElement.ElementId, out uiElements)) {
					uiElements = new List<UIElement>();
					elementsById.Add(uiElement.ElementId, uiElements);
				}
				uiElements.Add(uiElement);
			}
			
			// The child's own UIElement is recorded before this check. A subview's root is
			// therefore addressable, which GetSubView relies on, while the subview's descendants
			// are left to that subview's own map.
			if( childTransform.GetComponent<UIView>() == null ) { // if not a subView, continue recursing
				PopulateElementMaps(childTransform);
			}
		}
	}
	
	/// <summary>
	/// Unlike UpdateViewEnum, this regenerates the enum whether or not the type already exists, and
	/// it does not repopulate the map first.
	/// </summary>
	public void BuildViewEnum() {
		if (string.IsNullOrEmpty(ViewName)) {
			Debug.LogError("View name attached to " + name + " must be specified!"); 
			return;
		}
		string viewEnumName = ViewName + "Element";
		Debug.Log("Building view enum: " + viewEnumName);
		List<string> viewElements = new List<string>(elementsById.Keys);
		Debug.Log("Generating Enum Of Values: " + StringUtil.ToCommaSeparatedString(viewElements.ToArray()));
		UIViewEnumGenerator.GenerateEnum(ProjectNamespace, viewEnumName, viewElements.ToArray());
	}
	
	/// <summary>
	/// Returns the map's own list when the id is taken, so changing that list changes the index. An
	/// unknown id gets a new empty list.
	/// </summary>
	public List<UIElement> CheckForElementIdConflict(UIElement element, string elementId) {
		List<UIElement> elements;
		ElementsById.TryGetValue(elementId, out elements);
		if( elements == null ) {
			elements = new List<UIElement>();
		}
		return elements;
	}
	
	/// <summary>
	/// The type lookup runs only once and only when a name is set. The map is rebuilt on every
	/// Awake.
	/// </summary>
	void Awake() {
		if( enumType == null && !string.IsNullOrEmpty( ViewName ) ) {
			enumType = Assembly.GetExecutingAssembly().GetType( ViewName );
		}
		PopulateElements();
	}
	
	/// <summary>
	/// Applies the value to every element sharing the id and returns this view for chaining. An
	/// unknown id does nothing.
	/// </summary>
	public UIView SetValue(Enum elementName, float value) {
		List< UIElement > uiElements = TryGetElements(elementName);
		foreach( UIElement uiElement in uiElements ) {
			uiElement.SetValue( value );
		}
		return this;
	}
	
	/// <summary>
	/// Reads only the first element. An unknown id throws because the list is empty.
	/// </summary>
	public float GetValue(Enum elementName) {
		UIElement uiElement = TryGetElements(elementName)[0];
		return uiElement.GetValue();
	}
	
	/// <summary>
	/// On the first call for an element, its current text is cached as a template if it contains
	/// "{0"; otherwise an empty string is cached to mean plain text. Later calls format the cached
	/// template, so the template survives even after label.text has been overwritten. For "Gold:
	/// {0}", passing 5 gives "Gold: 5", and a later 7 gives "Gold: 7". For "Play", passing "Go"
	/// sets the text to "Go" and ignores any other params.
	/// </summary>
	public UIView SetLabel(System.Enum elementName, params object[] labelParams) {
		List< UIElement > uiElements = TryGetElements(elementName);
		foreach( UIElement uiElement in uiElements ) {
			UILabel label = uiElement.Label;
			if( label != null ) {
				MarkLocalized(uiElement);
				if(elementName.ToString().Equals("lbl_gw_join_penalty")){
					Debug.LogWarning("cached: "+uiElement.CachedOriginalLabelText);
				}
				// Null means no text has been cached yet. Empty means the label is treated as
				// plain text.
				if( uiElement.CachedOriginalLabelText == null ) {
					uiElement.CachedOriginalLabelText = (label.text.Contains("{0")) ? label.text : string.Empty;
				}
				// With no params the template is still cached, but the label text is left
				// unchanged.
				if (labelParams.Length == 0) {
					Debug.LogWarning("Attempted to set empty params on : " + elementName);
					continue;
				}
				if(uiElement.CachedOriginalLabelText == string.Empty) {
					label.text = labelParams[0].ToString();
				} else {
					// Mapping or format errors, such as a placeholder index past the params, are
					// logged, and the label keeps its previous text.
					try {
						string cachedText = uiElement.CachedOriginalLabelText;
						if(elementName.ToString().Equals("lbl_gw_join_penalty")){
							Debug.LogWarning("1: "+cachedText);
						}
						cachedText = HandleDataMappers( cachedText, labelParams );
						if(elementName.ToString().Equals("lbl_gw_join_penalty")){
							Debug.LogWarning("2: "+cachedText);
						}
						label.text = string.Format(cachedText, labelParams);
						if(elementName.ToString().Equals("lbl_gw_join_penalty")){
							Debug.LogWarning("3: "+label.text);
						}
					} catch (Exception e) { 
						Debug.LogError("Could not set text for: " + label.text + " with text: " + uiElement.CachedOriginalLabelText + " and params: " + StringUtil.ToCommaSeparatedString(labelParams) + " e: " + e);
					}
				}
			}
		}
		return this;
	}
	
	/// <summary>
	/// Passes the message's string key and parameters to the overload that looks up the phrase.
	/// </summary>
	public UIView SetLabel(System.Enum elementName, LocalizedMessage localizedMessage) {
		SetLabel(elementName, localizedMessage.LocalizedString, localizedMessage.Parameters);
		return this;
	}
	
	/// <summary>
	/// Always starts from the dictionary phrase and caches nothing. A missing key shows a visible
	/// placeholder text instead of throwing. Errors from mapping or formatting are not caught here.
	/// </summary>
	public UIView SetLabel(System.Enum elementName, System.Enum localizedString, params object[] labelParams) {
		List<UIElement> uiElements = TryGetElements(elementName);
		foreach (UIElement uiElement in uiElements) {
			UILabel label = uiElement.Label;
			if (label != null) {
				MarkLocalized(uiElement);
				
				string labelText = null;
				if(Localization.instance.Dictionary.ContainsKey(localizedString.ToString())) {
					labelText = Localization.instance.Dictionary[localizedString.ToString()].Phrase;
				} else {
					labelText = "<No dic element " + localizedString + "!!!>";
				}	
				
				// Braces are processed only when params are given, so a phrase shown without
				// params keeps its placeholders as literal text.
				if( labelParams.Length > 0 ) {
					labelText = HandleDataMappers( labelText, labelParams );
					labelText = string.Format(labelText, labelParams);
				}
				label.text = labelText;
			}
		}
		return this;
	}
	
	/// <summary>
	/// Both label setters call this before they write text, so the text assigned afterwards is the
	/// last value written.
	/// </summary>
	private void MarkLocalized(UIElement uiElement) {
		HBLocalize localizeComponent = uiElement.GetComponent<HBLocalize>();
		if( localizeComponent != null ) {
			localizeComponent.Localize();
			localizeComponent.HasLocalized = true;
		}
	}
	
	/// <summary>
	/// Replaces tokens of the form {index:[table:column]} with Localization.instance.GetMappedData
	/// and leaves plain placeholders for string.Format. Take "{0:[items:name]} x{1}" with params
	/// {42, 3}. Splitting on '{' gives "0:[items:name]} x" and "1}". The first token has three
	/// terms and a leading '[', so it becomes GetMappedData("items", 42, "name"). The token "1" has
	/// one term and stays for string.Format.
	/// </summary>
	private string HandleDataMappers( string labelText, object[] labelParams ) {
		if (labelText.IndexOf("{", StringComparison.Ordinal) != -1) {
			string[] dataMapperTokens = labelText.Split(new char[]{'{'});
			for (int x=1; x<dataMapperTokens.Length; x++) {
				string dataMapperToken = dataMapperTokens[x];
				// Each '{' must be followed by a '}'; otherwise IndexOf returns -1 and Substring
				// throws.
				string dataMapperFormat = dataMapperToken.Substring(0, dataMapperToken.IndexOf('}'));
				string[] dataMapperTerms = dataMapperFormat.Split(new char[]{':'});
				// An empty middle term, as in "{0::x}", makes the [0] index throw. A non-numeric
				// first term makes Int32.Parse throw.
				if (dataMapperTerms.Length == 3 && dataMapperTerms[1][0] == '[') {
					int index = Int32.Parse(dataMapperTerms[0]);
					string table = dataMapperTerms[1].TrimStart(new char[]{'['});
					string column = dataMapperTerms[2].TrimEnd(new char[]{']'});
					// Replace changes every copy of the token. Tokens are taken from the split
					// done before any replacement.
					labelText = labelText.Replace("{"+dataMapperFormat+"}", Localization.instance.GetMappedData(table, labelParams[index], column));
				}
			}
		}
		return labelText;
	}
	
	/// <summary>
	/// Passes this view's HbgResources down so the subview can load textures by path. An unknown id
	/// logs an error and returns null.
	/// </summary>
	public UIView GetSubView(object elementName) {
		List< UIElement > uiElements = TryGetElements(elementName);
		if( uiElements == null || uiElements.Count == 0 ) {
			Debug.LogError("No element named " + elementName);
			return null;
		}
		UIView subView = uiElements[0].UISubView;
		if( subView != null ) {
			subView.HbgResources = HbgResources;
		}
		return subView;
	}
	
	/// <summary>
	/// Reads the first element's label. An unknown id, or an element without a label, throws.
	/// </summary>
	public string GetLabel(System.Enum elementName) {
		return TryGetElements(elementName)[0].Label.text;
	}
	
	/// <summary>
	/// Sprites that already show this name, or whose object is inactive in the hierarchy, are
	/// skipped, so an inactive sprite keeps its old name. The change lands a frame later, so
	/// GetSprite called straight after still sees the old name.
	/// </summary>
	public UIView SetSprite(object elementName, string spriteName, bool makePixelPerfect = false, bool makeSquare = false) {
		List< UIElement > uiElements = TryGetElements(elementName);
		foreach( UIElement uiElement in uiElements ) {
			UISprite sprite = uiElement.Sprite;
			if( sprite != null && sprite.spriteName != spriteName && sprite.gameObject.activeInHierarchy ) {
				StartCoroutine(DelayedSetSpriteName(sprite, spriteName, makePixelPerfect, makeSquare));
			}
		}
		return this;
	}
	
	// this is to work around a silly uiatlas null reference exception that occurs when setting a new active sprite
	private IEnumerator DelayedSetSpriteName(UISprite sprite, string spriteName, bool makePixelPerfect = false, bool makeSquare = false) {
		// Waits one frame before assigning the name.
		yield return 0;
		sprite.spriteName = spriteName;
		if (makePixelPerfect) {
			sprite.MakePixelPerfect();
		}
		if (makeSquare) {
			// Both sides take the longer one, so a 64x60 sprite becomes 64x64.
			Vector3 scale = sprite.transform.localScale;
			float side = Mathf.Max(scale.x, scale.y);
			sprite.transform.localScale = new Vector3(side, side, scale.z);
		}
	}
	
	/// <summary>
	/// Assigns the texture at once to every element with a UITexture.
	/// </summary>
	public UIView SetTexture(System.Enum elementName, Texture texture) {
		List< UIElement > uiElements = TryGetElements(elementName);
		foreach( UIElement uiElement in uiElements ) {
			UITexture uitexture = uiElement.Texture;
			if( uitexture != null ) {
				uitexture.mainTexture = texture;
			}
		}
		return this;
	}
	
	/// <summary>
	/// An empty path clears the textures. A path starting with "http" is downloaded. Any other path
	/// is loaded from "Textures/" plus the path through HbgResources, which must be set, as
	/// GetSubView does for subviews.
	/// </summary>
	public UIView SetTexture( System.Enum elementName, string texturePath ) {
		if( string.IsNullOrEmpty( texturePath ) ) {
			List< UIElement > uiElements = TryGetElements(elementName);
			foreach( UIElement uiElement in uiElements ) {
				UITexture uitexture = uiElement.Texture;
				if( uitexture != null ) {
					uitexture.mainTexture = null;
				}
			}
		} else {
			if(texturePath.StartsWith("http")) {
				StartCoroutine(DownloadImageAndSet(elementName, texturePath));
			} else {
				HbgResources.Instantiate<TextureContainer>( "Textures/" + texturePath, delegate(TextureContainer textureContainer) {	
					// Looks up the elements again when the callback runs, so the texture goes to
					// whatever elements hold the id at that time.
					List< UIElement > uiElements = TryGetElements(elementName);
					foreach( UIElement uiElement in uiElements ) {
						UITexture uitexture = uiElement.Texture;
						if( uitexture != null ) {
							uitexture.mainTexture = textureContainer.Texture;
						}
					}
				});
			}
		}
		return this;
	}

	/// <summary>
	/// Yields until the WWW request finishes, then assigns its texture to every element with a
	/// UITexture.
	/// </summary>
	IEnumerator DownloadImageAndSet(System.Enum elementName, string path){
		WWW www = new WWW(path);
		Debug.Log("Starting WWW download... "+path);
		yield return www;
		List< UIElement > uiElements = TryGetElements(elementName);
		foreach( UIElement uiElement in uiElements ) {
			UITexture uitexture = uiElement.Texture;
			if( uitexture != null ) {
				uitexture.mainTexture = www.texture;
			}
		}
	}
	/// <summary>
	/// Unlike SetSprite, this assigns at once, even on inactive objects, and logs when the id is
	/// unknown.
	/// </summary>
	public UIView SetSpriteAtlas( System.Enum elementName, UIAtlas atlas, string spriteName ) {
		List< UIElement > uiElements = TryGetElements(elementName);
		foreach( UIElement uiElement in uiElements ) {
			UISprite sprite = uiElement.Sprite;
			if( sprite != null ) {
				sprite.atlas = atlas;
				sprite.spriteName = spriteName;
			}
		}
		
		if( uiElements.Count == 0 ) {
			LogMissingElement(elementName);
		}
		
		return this;
	}
	
	/// <summary>
	/// An unknown id throws. An element without a sprite logs an error and returns a default
	/// AtlasSprite.
	/// </summary>
	public AtlasSprite GetSprite( System.Enum elementName ) {
		UISprite uisprite = TryGetElements(elementName)[0].Sprite;
		if( uisprite != null ) {
			return new AtlasSprite( uisprite.atlas, uisprite.spriteName );
		}
		LogMissingElement(elementName);
		return new AtlasSprite();
	}
	
	/// <summary>
	/// Localizes each enum value by its name, then fills the popup with the resulting strings.
	/// </summary>
	public UIView SetPopupItems(System.Enum elementName, params System.Enum[] localizedStrings) {
		string[] popupItems = new string[localizedStrings.Length];
		for( int i = 0; i < localizedStrings.Length; i++ ) {
			popupItems[i] = Localization.instance.Get( localizedStrings[i].ToString() );
		}
		return SetPopupItems<string>(elementName, popupItems);
	}
	
	/// <summary>
	/// Copies the items into an object list and replaces the first element's popup items.
	/// </summary>
	public UIView SetPopupItems<T>(System.Enum elementName, IEnumerable<T> popupItems) {
		List<object> objs = new List<object>();
		foreach( T obj in popupItems ) {
			objs.Add(obj);
		}
		
		UIElement uiElement = TryGetElements(elementName)[0];
		uiElement.PopupList.items = objs;
		
		MarkLocalized(uiElement);
		
		return this;
	}
	
	public List<object> GetPopupItems(System.Enum elementName) {
		return TryGetElements(elementName)[0].PopupList.items;
	}
	
	public UIView SetSelectedItem(System.Enum elementName, LocalizedString localizedString) {
		// Selects the localized text, so it has to match an item set through the enum overload of
		// SetPopupItems.
		return SetSelectedItem(elementName, Localization.instance.Get( localizedString.ToString() ) );
	}
	
	public UIView SetSelectedItem(System.Enum elementName, object selectedItem) {
		TryGetElements(elementName)[0].PopupList.selection = selectedItem;
		return this;
	}
	
	public object GetSelectedItem(System.Enum elementName) {
		return TryGetElements(elementName)[0].PopupList.selection;
	}

	/// <summary>
	/// Registers the handler on the first matching element only and reports whether one existed.
	/// SetButtonHandler registers on all matching elements.
	/// </summary>
	public bool TrySetButtonHandler(object elementName, System.Action<UIElement> onClicked, int maxCallCount = 0) {
		List<UIElement> uiElements = TryGetElements(elementName);
		if( uiElements.Count > 0 ) {
			uiElements[0].RegisterClickEvent(onClicked, maxCallCount);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Registers the handler on every element sharing the id.
	/// </summary>
	public UIView SetButtonHandler(object elementName, System.Action<UIElement> onClicked, int maxCallCount = 0, bool sound = true) {
		foreach( UIElement uiElement in TryGetElements(elementName) ) {
			uiElement.RegisterClickEvent(onClicked, maxCallCount);
			// Without sound the element's click sounds are switched off; with sound they are left
			// as the prefab set them.
			if( !sound ) {
				foreach( UIButtonSound buttonSound in uiElement.GetComponents<UIButtonSound>() ) {
					buttonSound.enabled = false;
				}
			}
		}
		return this;
	}

	/// <summary>
	/// Uses +=, so calling this again for the same id adds another handler instead of replacing the
	/// first.
	/// </summary>
	public UIView SetOnSelectionChangedHandler(System.Enum elementName, System.Action<UIElement, object> action) {
		TryGetElements(elementName)[0].OnSelectionChangeEvent += action;
		return this;
	}
	
	public UIView SetButtonEnabled( System.Enum elementName, bool enabled ) {
		foreach( UIElement uiElement in TryGetElements(elementName) ) {
			if( uiElement.Button != null ) {
				uiElement.Button.isEnabled = enabled;
			}
		}
		return this;
	}

	public bool GetButtonEnabled(System.Enum elementName) {
		// Throws when the id is unknown or the first element has no button.
		return TryGetElements(elementName)[0].Button.isEnabled;
	}
	
	public UIView ShowElement( System.Enum elementName, bool show ) {
		foreach( UIElement uiElement in TryGetElements(elementName) ) {
			uiElement.ShowElement(show);
		}
		return this;
	}
	
	public UIView SetAlpha(object elementName, float duration, float alpha ) {
		foreach( UIElement uiElement in TryGetElements(elementName) ) {
			uiElement.SetAlpha(duration, alpha);
		}
		return this;
	}
	
	/// <summary>
	/// Clears the first element's text list before adding, so the list holds exactly the given
	/// strings.
	/// </summary>
	public UIView SetTextList(System.Enum elementName, List<string> strings) {
		UIElement uiElement = TryGetElements(elementName)[0];
		UITextList textList = uiElement.TextList;
		textList.Clear();
		foreach( string str in strings ) {
			textList.Add(str);
		}
		MarkLocalized(uiElement);
		return this;
	}
	
	public List<UIElement> GetElements(System.Enum elementName) {
		return TryGetElements(elementName);
	}
	
	public GameObject GetObject(System.Enum elementName) {
		List<UIElement> uiElements = TryGetElements(elementName);
		// Returns null rather than throwing when the id is unknown.
		return uiElements.Count > 0 ? uiElements[0].gameObject : null;
	}
	
	/// <summary>
	/// Repopulates the map, then generates the enum only when the executing assembly has no type
	/// with that name, so existing enums are left alone.
	/// </summary>
	public void UpdateViewEnum() {
		Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
		PopulateElements();
		if( !string.IsNullOrEmpty( ViewEnumName ) ) {
			Type enumType = assembly.GetType(ViewEnumName);
			if( enumType == null ) {
				List<string> viewElements = new List<string>(elementsById.Keys);
				string[] viewElementsArr = viewElements.ToArray();
				Debug.Log("Generating new enum: " + ViewEnumName);				
				UIViewEnumGenerator.GenerateEnum(ProjectNamespace, ViewEnumName, viewElementsArr);
			}
		}
	}
	
	public string ViewEnumName {
		get {
			return ViewName + "Element";
		}
	}

	/// <summary>
	/// The key is elementName.ToString(), so an enum member named btn_close matches the element id
	/// "btn_close". Before the map exists, or for an unknown id, a new empty list is returned
	/// instead of null.
	/// </summary>
	public List<UIElement> TryGetElements(object elementName) {
		List<UIElement> uiElements = null;
		if( elementsById == null || !elementsById.TryGetValue( elementName.ToString(), out uiElements) ) {
			uiElements = new List<UIElement>();
		}
		return uiElements;
	}
	
	private void LogMissingElement(object elementName) {
		Debug.LogError("(" + elementName + ") Attempted to access unpopulated element component. ");
	}
	
	/// <summary>
	/// Every element with this id must have a Sprite, or this throws.
	/// </summary>
	public void SetSpriteColorScheme(Enum elementName, string colorScheme) {
		foreach (UIElement uiElement in TryGetElements(elementName)) {
			uiElement.Sprite.ColorScheme = colorScheme;
		}
	}
	
	/// <summary>
	/// Every element with this id must have a Label, or this throws.
	/// </summary>
	public void SetLabelColorScheme(object elementName, string colorScheme) {
		foreach (UIElement uiElement in TryGetElements(elementName)) {
			uiElement.Label.ColorScheme = colorScheme;
		}
	}
	
	/// <summary>
	/// Throws when no element has the id. Callers that can tolerate a missing element use
	/// TrySetElementEnabled instead.
	/// </summary>
	public void SetElementEnabled(object elementName, bool isEnabled) {
		if( !TrySetElementEnabled(elementName, isEnabled) ) {
			throw new Exception("Element: " + elementName + " is not accessible!");
		}
	}
	
	/// <summary>
	/// Enables or disables the first matching element only.
	/// </summary>
	public bool TrySetElementEnabled(object elementName, bool isEnabled) {
		List<UIElement> uiElements = TryGetElements(elementName);
		if( uiElements.Count > 0 ) {
			uiElements[0].SetEnabled(isEnabled);
			return true;
		}
		return false;
	}
	
	public UIView SetElementActive(object elementName, bool isActive) {
		foreach (UIElement uiElement in TryGetElements(elementName)) { 
			uiElement.gameObject.SetActive(isActive);
		}
		return this;
	}
	
	/// <summary>
	/// Returns null when the id is unknown or the first element's object lacks the component.
	/// </summary>
	public T GetComponent<T>(Enum elementName) where T : Component {
		List<UIElement> uiElements = TryGetElements(elementName);
		return (uiElements.Count == 0) ? null : uiElements[0].gameObject.GetComponent<T>();
	}
	
	/// <summary>
	/// Runs the action for every element with this id whose object has the component; the others
	/// are skipped.
	/// </summary>
	public void ExecuteOnComponents<T>(Enum elementName, System.Action<T> action) where T : Component {
		foreach (UIElement uiElement in TryGetElements(elementName)) {
			T comp = uiElement.gameObject.GetComponent<T>();
			if( comp != null ) {
				action.Invoke(comp);
			}
		}
	}
	
	/// <summary>
	/// Lists each id with its elements on its own tab-indented line, after the base text and hash
	/// code. This needs the map to exist.
	/// </summary>
	public override string ToString() {
		StringBuilder builder = new StringBuilder();
		foreach (string elementName in elementsById.Keys) {
			builder.Append("\n\t").Append(elementName).Append(" = ");
			foreach (UIElement uiElement in elementsById[elementName]) {
				builder.Append(uiElement.ToString()).Append(", ");
			}
		}
		return string.Format ("{0}({1}): {2}", base.ToString(), GetHashCode(), builder.ToString());
	}

	/// <summary>
	/// Does nothing before the map exists. Otherwise it sets IsEnabled on every indexed element,
	/// including subview roots.
	/// </summary>
	public void SetAllElementsEnabled(bool enabled){
		if(elementsById != null){
			foreach(var elementList in elementsById.Values){
				foreach(var item in elementList){
					item.IsEnabled = enabled;
				}
			}
		}
	}

}
