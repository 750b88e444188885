using UnityEngine;

/// <summary>
/// A widget that represents a sprite/texture and its unique center.
/// </summary>
public class WidgetIcon2D : MonoBehaviour
{
    [HideInInspector] [SerializeField] UISprite  m_sprite     = null;
    [HideInInspector] [SerializeField] UITexture m_texture    = null;
    [                 SerializeField] WidgetIcon2D m_silhouette = null;

    [SerializeField] int  m_max_width  = 0;
    [SerializeField] int  m_max_height = 0;
    [SerializeField] bool m_clamp_scale = false;

    Transform        m_center       = null; // Use Center to access this.
    UIBasicSprite    m_basic_sprite = null;

    //
    // Properties
    //
    public Transform Center
    {
        get
        {
            if(m_center == null)
                m_center = GameHelper.add_child<Transform>(this, "Center");

            m_center.transform.localPosition = UIHelper.local_center(Sprite);
            return m_center;
        }
    }

    public int MaxHeight
    {
        get { return m_max_height; }
        set { m_max_height = value; clamp_size(); }
    }

    public int MaxWidth
    {
        get { return m_max_width; }
        set { m_max_width = value; clamp_size(); }
    }

    public UISprite Sprite
    {
        get { validate(); return m_sprite; }
    }

    public UITexture Texture
    {
        get { validate(); return m_texture; }
    }

    //
    // Methods
    //
    /// <summary>
    /// Call from C# or in the UI inspector.
    /// </summary>
    public void change_sprite(LootPrize prize)
    {
        change_sprite(prize.IconName, MonoBehaviourSingleton<UIManager>.Instance.get_atlas(prize.MachineType));
    }

    /// <summary>
    /// Call from C# or in the UI inspector.
    /// </summary>
    public void change_sprite(string sprite_name, UIAtlas atlas = null)
    {
        if(string.IsNullOrEmpty(sprite_name) || !validate())
            return;

        if(atlas != null)
            m_sprite.atlas = atlas;

        NGUITools.SetActive(gameObject, true);
        m_sprite.spriteName = sprite_name;
        clamp_size();

        // If there is a linked silhouette, set it to the same sprite.
        if(m_silhouette != null)
            m_silhouette.change_sprite(sprite_name, atlas);
    }

    /// <summary>
    /// Call from C# or in the UI inspector.
    /// </summary>
    public void change_texture(string texture_name)
    {
        if(!validate())
            return;

        // Display the texture.
        NGUITools.SetActive(gameObject, true);
        m_texture.mainTexture = Resources.Load(texture_name, typeof(Texture2D)) as Texture2D;
        clamp_size();

        // If there is a linked silhouette, set it to the same texture.
        if(m_silhouette != null)
            m_silhouette.change_texture(m_texture);
    }

    /// <summary>
    /// Call from C# or in the UI inspector.
    /// </summary>
    public void change_texture(UITexture texture)
    {
        if(texture == null || !validate())
            return;

        NGUITools.SetActive(gameObject, true);
        m_texture.mainTexture = texture.mainTexture;
        clamp_size();

        // If there is a linked silhouette, set it to the same texture.
        if(m_silhouette != null)
            m_silhouette.change_texture(texture);
    }

    /// <summary>
    /// Clamps the size of the sprite without cropping it.
    /// </summary>
    public void clamp_size()
    {
        if(validate()) // Always validate before you call anything off m_sprite.
        {
            m_basic_sprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            m_basic_sprite.MakePixelPerfect();

            float scale = 1.0f;
            if(m_max_width > 0)
                scale = (float)m_max_width / m_basic_sprite.width;

            if(m_max_height > 0)
                scale = Mathf.Min((m_max_width > 0 ? scale : float.MaxValue), (float)m_max_height / m_basic_sprite.height);

            if(m_clamp_scale)
                scale = Mathf.Clamp01(scale);

            m_basic_sprite.width  = Mathf.FloorToInt(m_basic_sprite.width  * scale);
            m_basic_sprite.height = Mathf.FloorToInt(m_basic_sprite.height * scale);

            // Formatting of linked silhouette.
            if(m_silhouette != null)
            {
                m_silhouette.MaxWidth  = m_max_width;
                m_silhouette.MaxHeight = m_max_height;
            }
        }
    }

    /// <summary>
    /// Call from C# or in the UI inspector.
    /// </summary>
    public void unload_texture()
    {
        if(m_texture != null)
        {
            UnityEngine.Object o = m_texture.mainTexture;
            m_texture.mainTexture = null; // Setting to null first is critical. Otherwise Unity will crash when trying to unload a texture being used somewhere.
            Resources.UnloadAsset(o);
        }
    }

    /// <summary>
    /// Validates this instance's attached widgets and links any silhouette.
    /// </summary>
    bool validate()
    {
        if(m_basic_sprite == null)
        {
            if(m_sprite == null)
                m_sprite = GetComponent<UISprite>();

            if(m_sprite != null)
            {
                m_sprite.type = UIBasicSprite.Type.Simple;
                m_basic_sprite = m_sprite;
            }

            if(m_texture == null)
                m_texture = GetComponent<UITexture>();

            if(m_texture != null)
                m_basic_sprite = m_texture;
        }

        // Skip this silhouette if it has the same GameObject.
        if(m_silhouette != null && m_silhouette.gameObject == gameObject)
            m_silhouette = null;

        // If there is a linked silhouette, validate it accordingly.
        if(m_silhouette != null)
        {
            if(m_sprite != null) // This doesn't need to be validated.
                m_silhouette.change_sprite(m_sprite.spriteName, null);
            else
                m_silhouette.change_texture(m_texture);
        }

        return m_basic_sprite != null;
    }
}
