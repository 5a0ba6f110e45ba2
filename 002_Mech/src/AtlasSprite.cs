/// <summary>
/// An atlas and a string that can be used to look up a sprite.
/// </summary>
public struct AtlasSprite {
    /// <summary>
    /// Set only by the constructor. A default value has a null atlas and a null sprite name.
    /// </summary>
    private UIAtlas atlas;
    private string sprite;
    
    public AtlasSprite(UIAtlas atlas, string sprite){
        this.atlas = atlas;
        this.sprite = sprite;
    }
    
    public UIAtlas Atlas{
        get{
            return atlas;
        }
    }
    
    public string Sprite{
        get{
            return sprite;
        }
    }
}
