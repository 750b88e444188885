using UnityEngine;

/// <summary>
/// Machine selection, including play, texture, locked/comingsoon, unlocks and star progression. Derived from WidgetScrollable to allow ZOOM scrolling of this widget.
/// </summary>
public class WidgetMachine : WidgetScrollable
{
    const float SCREEN_PERCENT   = 0.35f;
    const float TWEENS_TOLERANCE = 0.32f;

    //
    // Inspector Fields
    //
    [SerializeField] UIButton             m_button_play              = null;
    [SerializeField] UIButton             m_button_prize_lines       = null;
    [SerializeField] WidgetIcon2D         m_icon_character           = null; // The sprite texture in the center of the widget.
    [SerializeField] WidgetIcon2D         m_icon_machine             = null; // The texture that is diffuse lit.
    [SerializeField] WidgetIcon2D         m_overlay                  = null; // The texture that is not diffuse lit.
    [SerializeField] GameObject           m_display_coming_soon      = null;
    [SerializeField] GameObject           m_display_character        = null;
    [SerializeField] GameObject           m_display_locked           = null;
    [SerializeField] GameObject           m_display_prize_lines      = null;
    [SerializeField] UILabel              m_label_locked             = null; // Unlock level label.
    [SerializeField] UILabel              m_label_prize_lines        = null;
    [SerializeField] UILabel              m_label_character          = null; // The name of the character (e.g. 'Applejack').
    [SerializeField] GameObject           m_star_path                = null; // Parent containing star sockets.

    //
    // Fields
    //
    UITweener[]                 m_tweens_character      = null; // Animates the character in JS (bring in).
    Transform                   m_transform             = null;
    Vector3[]                   m_star_default_positions= null;
    Machine                     m_previous_machine      = null;
    WidgetStarProgression[]     m_stars                 = null;

    //
    // Properties
    //
    // The machine data that matches this widget.
    public Machine Machine { get; private set; }

    public Transform TransformPlay
    {
        get { return m_button_play.transform; }
    }

    //
    // Implementing WidgetScrollable
    //
    public override IScrollViewData Data
    {
        get { return Machine; }
    }

    //
    // Methods
    //
    /// <summary>
    /// Animates the stars according to the player's score.
    /// </summary>
    public void animate_stars()
    {
        if(gameObject.activeSelf && m_star_path.activeSelf)
        {
            int star_count = calculate_visible_star_count();

            for(int i = 0; i < m_stars.Length && i < star_count; ++i)
                m_stars[i].refresh();
        }
    }

    void Awake()
    {
        m_transform = transform;
        m_tweens_character = m_display_character.GetComponentsInChildren<UITweener>(); // Auto-find components.
    }

    int calculate_visible_star_count()
    {
        if(m_previous_machine == null)
            return 0;

        return Machine.UnlockLevel - m_previous_machine.UnlockLevel;
    }

    void load_textures()
    {
        // The default color of the machine is diffuse-lit, whereas the default of the overlay is without lighting.
        m_icon_character.change_texture(string.Format("Textures/Machines/{0}Character", Machine.IconName));
        m_icon_machine.change_texture(string.Format("Textures/Machines/{0}", Machine.IconName));
        m_overlay.change_texture(m_icon_machine.Texture);
    }

    /// <summary>
    /// Call from C# or in the UI inspector.
    /// </summary>
    public void on_play_click()
    {
        m_button_play.isEnabled = false; // Temporarily disable button to prevent spamming the play button.
        m_button_prize_lines.isEnabled = false;
        MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenMachines>().dismiss();
        MonoBehaviourSingleton<Main>.Instance.setup_machine(Machine, false);
    }

    /// <summary>
    /// Call from C# or in the UI inspector.
    /// </summary>
    public void on_prize_lines_click()
    {
        m_button_play.isEnabled = false; // Temporarily disable button to prevent spamming the prize line screen button.
        m_button_prize_lines.isEnabled = false;
        MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenPrizeLines>().show(Machine.MachineType);
    }

    void OnDisable()
    {
        GameHelper.wait_to_call(MonoBehaviourSingleton<UIManager>.Instance, unload_textures, 0.0f, true); // Wait until the end of the frame because widget grid is gonna disable after destroying itself when pressing back from Machine screen.
    }

    void OnEnable()
    {
        if(m_icon_machine.Texture.mainTexture == null)
            load_textures();
    }

    /// <summary>
    /// Call from C# or in the UI inspector.
    /// </summary>
    public override void populate(object data)
    {
        Machine = data as Machine;

        if(Machine == null)
        {
            NGUITools.SetActive(gameObject, false);
            return;
        }

        m_previous_machine = MonoBehaviourSingleton<MachineManager>.Instance.get_previous_machine(Machine);
        NGUITools.SetActive(m_star_path, m_previous_machine != null); // Hide star path for first machine in list.

        // Animate the stars.
        if(m_stars == null)
        {
            // Auto-find components
            m_stars = SortingHelper.get_sorted_component_list<WidgetStarProgression>(m_star_path, true);
            m_star_default_positions = new Vector3[m_stars.Length];

            // Store the star default positions to be able to optimize space when hiding stars on a per machine basis.
            for(int i = 0; i < m_stars.Length; i++)
                m_star_default_positions[i] = m_stars[i].transform.localPosition;
        }

        // The same widget should hang around, always being kept in sync via data sets.
        refresh();
    }

    public override void refresh()
    {
        if(Machine == null)
        {
            NGUITools.SetActive(gameObject, false);
            return;
        }

        // Grab current progress through prize lines.
        int current_prize_lines = 0;
        int total_prize_lines = 0;
        MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_line_status(Machine.MachineType, out current_prize_lines, out total_prize_lines);
        m_label_prize_lines.text = string.Format("{0} of {1}", current_prize_lines, total_prize_lines);
       
        string label = string.Empty;
        if (LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN)
        {
            label = "Unlocked at\nlevel {0}";
        }
        else
        {
            label = "解锁等级\n{0}级";
        }
        m_label_locked.text = string.Format(label, Machine.UnlockLevel);
        m_label_character.text = StringDefinitions.MACHINE_CHARACTER_TEXT[Machine.MachineType];

        // Reload textures.
        load_textures();

        // Setup content.
        NGUITools.SetActive(m_button_play, Machine.Unlocked);
        NGUITools.SetActive(m_button_prize_lines, Machine.Unlocked);
        NGUITools.SetActive(m_display_prize_lines, Machine.Unlocked);
        NGUITools.SetActive(m_display_locked, !Machine.Unlocked && m_icon_machine.Texture.mainTexture != null);
        NGUITools.SetActive(m_display_coming_soon, m_icon_machine.Texture.mainTexture == null);
        NGUITools.SetActive(m_display_character, m_icon_machine.Texture.mainTexture != null);
        NGUITools.SetActive(m_icon_machine, m_icon_machine.Texture.mainTexture != null);
        m_button_play.isEnabled = true; // Re-enable when coming back from gameplay screen.
        m_button_prize_lines.isEnabled = true; // Re-enable when coming back from prize lines screen.

        // Animates filling of stars.
        int star_count = calculate_visible_star_count();

        // Restructure star spacing to take less space if we're hiding stars.
        for(int i = 0; i < m_stars.Length; i++)
        {
            float x = star_count > 1 ? m_star_default_positions[i].x * m_stars.Length / (star_count - 1) : m_star_default_positions[i].x;
            m_stars[i].transform.localPosition = new Vector3(x, m_star_default_positions[i].y, 0.0f);
            m_stars[i].Level = i < star_count ? m_previous_machine.UnlockLevel + 1 + i : 0;
        }

        animate_stars();
    }

    /// <summary>
    /// Unload entire JS or ZOOM screen texture to save memory.
    /// </summary>
    void unload_textures()
    {
        m_icon_character.unload_texture();
        m_icon_machine.unload_texture();
        m_overlay.unload_texture();
    }

    /// <summary>
    /// Toggles the display of the selected machine character texture.
    /// </summary>
    void Update()
    {
        if(!UIHelper.is_any_tween_playing(m_tweens_character))
        {
            // Calculate position of machine character.
            Vector3 screen = UICamera.mainCamera.WorldToScreenPoint(m_transform.position);
            float  center = Screen.width * SCREEN_PERCENT;
            float compare = Mathf.Abs(screen.x - center);

            bool close = compare < Screen.width * TWEENS_TOLERANCE;

            UIHelper.play_tweens(m_tweens_character, close, false);
        }
    }
}
