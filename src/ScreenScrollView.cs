/*
 * Abstract base for horizontally scrolling screens that cycle a fixed pool of WidgetScrollable
 * over a longer m_data array. Subclasses fill m_data in setup_data and finish in setup_display,
 * both called from Awake around setup_widgets. Each Update that sees movement moves an edge widget
 * to the other end when the content passes a threshold, springs the view back past the ends, and
 * finds the widget nearest the panel center. snap_to_data steps the view one cell per
 * closest-widget update until the target data is nearest the center. Each position change is
 * matched by the opposite change to the panel's clipOffset.
 */
using UnityEngine;

public abstract class ScreenScrollView : ScreenBase
{
	[SerializeField]     protected UIScrollView             m_scroll_view                    = null;			// Scroll view.

    private     Transform           m_scroll_view_transform          = null;         // Transform for fast access.
    protected   WidgetScrollable[]  m_widgets                        = null;         // All widgets to draw.
    protected   Transform[]         m_widget_transforms              = null;         // All widget transforms to draw.

    protected   Transform           m_widget_grid_transform          = null;         // Widget grid transform.
    protected   UIGrid              m_widget_grid                    = null;         // Widget grid component.

    [SerializeField]
    protected   float               m_spring_power                   = 0.0f;         // How much power to apply the spring back to limit.
    /// <summary>
    /// Update acts only when the position changed since the last frame or a spring is active.
    /// </summary>
    private     Vector3                     m_last_position                  = MathHelper.VECTOR3_ZERO;
    private     SpringPanel                 m_spring_panel                   = null;
    private     bool                        m_spring_active					 = false;
    /// <summary>
    /// Captured in Awake and restored by setup_widgets.
    /// </summary>
    private     Vector2                     m_default_clip_offset            = MathHelper.VECTOR2_ZERO;

    protected   IScrollViewData[]           m_data                           = null;         // Data.
    /// <summary>
    /// Data being scrolled to; while it is set, springing back to the limits is skipped.
    /// </summary>
    private     IScrollViewData             m_snap_target                    = null;

    /// <summary>
    /// Index in m_data of the data in the first widget of the pool.
    /// </summary>
    private     int                         m_scroll_index                   = 0;
    /// <summary>
    /// +1 or -1 cell per snap step; reversed at either end of m_data.
    /// </summary>
    private     int                         m_scan_direction                 = 0;
    /// <summary>
    /// Spring steps no larger than this end the spring.
    /// </summary>
    private const  float DEAD_ZONE = 2.0f;
    protected   UIPanel                     m_panel                          = null;
    private     int                         m_num_widgets                    = 0;			// Number of widgets to update.
    private     int                         m_num_data                       = 0;			// Number of data to check against.		
    /// <summary>
    /// Most negative x the view may rest at, set in setup_widgets.
    /// </summary>
    private     float                       m_limit_right                    = 0.0f;
    /// <summary>
    /// Base x offset for the shift thresholds in Update; it moves one cell per shift.
    /// </summary>
    private     float                       m_limit                          = 0.0f;
    protected   WidgetScrollable            m_closest_widget                 = null;
    private const float CENTER_ON_CHILD_DELAY                                = 0.05f;
    protected   UICenterOnChild             m_center_on_child                = null;

    protected ScreenScrollView()
    {}

    protected override void Awake()
    {
        base.Awake();

        m_scroll_view_transform     = m_scroll_view.transform;
        // Must run before setup_widgets, which reads m_data.
        setup_data();
        m_panel                     = m_scroll_view.GetComponent<UIPanel>();
        m_default_clip_offset       = m_panel.clipOffset;

        m_widget_grid               = m_scroll_view.GetComponentInChildren<UIGrid>();
        m_widget_grid_transform     = m_widget_grid.transform;
        m_widgets                   = SortingHelper.get_sorted_component_list<WidgetScrollable>(m_scroll_view, true);

        m_center_on_child           = m_scroll_view.GetComponentInChildren<UICenterOnChild>();

        setup_widgets();
        setup_display();
    }
    

    private void calculate_closest_widget()
    {
        Vector3[] world_corners         = m_panel.worldCorners;
        // Corners 0 and 2 are opposite, so their midpoint is the panel center.
        Vector3 center                  = (world_corners[2] + world_corners[0]) * 0.5f;

        // Determine closest widget to the center.
        float shortest_distance         = Mathf.Infinity;
        Transform closest_slot_transform= null;

        for (int i = 0, children_count = m_widget_grid_transform.childCount; i < children_count; ++i)
        {
            Transform child_transform   = m_widget_grid_transform.GetChild(i);
            if (child_transform.gameObject.activeSelf)
            {
                // Squared distance keeps the same ordering without a square root.
                float distance              = (child_transform.position - center).sqrMagnitude;
                if (distance < shortest_distance)
                {
                    shortest_distance       = distance;
                    closest_slot_transform  = child_transform;
                }
            }
        }

        // With no active child, m_closest_widget keeps its previous value.
        if (closest_slot_transform != null)
        {
            set_closest_widget(closest_slot_transform);
        }
    }

    /// <summary>
    /// Provides the loaded widget for the given data block.
    /// </summary>
    protected WidgetScrollable get_widget(IScrollViewData data)
    {
        // Finds only widgets currently showing that data; otherwise the result is null.
        return (System.Array.Find(m_widgets, x => x.Data == data));
    }

    /// <summary>
    /// Provides the loaded widget for the given data block.
    /// </summary>
    protected WidgetScrollable get_widget(int data_index)
    {
        return (get_widget(m_data[data_index]));
    }

    public override bool navigate_backwards()
    {
        // Each spring step moves only a fraction of the overshoot, so it repeats until the view is
        // inside the limits.
        do
        {
            spring_to_limits();
        }
        while (m_spring_active);

        if (m_spring_panel == null)
        {
            m_spring_panel = m_scroll_view.GetComponent<SpringPanel>();
        }

        if (m_spring_panel != null && m_spring_panel.enabled)
        {
            // Moves an active SpringPanel straight to its target before the clip offset is synced.
            m_spring_panel.AdvanceTowardsPosition(1.0f);
        }

        m_panel.clipOffset = -m_scroll_view_transform.localPosition;
        return (base.navigate_backwards());
    }

    protected override void on_show_start()
    {
        base.on_show_start();

        refresh();
    }

    /// <summary>
    /// Refresh the data in this screen.
    /// </summary>
    public override void refresh()
    {
        // Covers m_num_widgets, which setup_widgets sets.
        for (int i = 0; i < m_num_widgets; ++i)
        {
            m_widgets[i].refresh();
        }
    }
        
    protected virtual void set_closest_widget(Transform slot_transform)
    {
        m_closest_widget    = slot_transform.GetComponent<WidgetScrollable>();
        
        // During a snap, each new closest widget triggers the next step.
        if (m_snap_target != null)
        {
            snap_to_target();
        }
    }

    protected virtual void setup_data()
    {
    }

    protected virtual void setup_display()
    {        
    }

    protected void setup_widgets()
    {
        NGUITools.SetActive(m_widgets, true);

        // Resets the scroll position and clip so the pool starts at data index 0.
        GameHelper.reset_locals(m_scroll_view_transform);
        m_panel.clipOffset  = m_default_clip_offset;
        m_widget_grid.Reposition();
        m_limit             = 0.0f;
        m_scroll_index      = 0;

        m_num_data          = m_data != null ? m_data.Length : 0;
        m_num_widgets       = m_widgets.Length;

        m_widget_transforms = new Transform[m_num_widgets];
        // Orders the pool by widget name, which the index-based population below depends on.
        System.Array.Sort(m_widgets, (WidgetScrollable x, WidgetScrollable y) => { return (x.name.CompareTo(y.name)); });
        for (int i = 0; i < m_num_widgets; ++i)
        {
			// Widgets beyond the data count get null.
			m_widgets[i].populate(i >= m_num_data ? null : m_data[i]);
            m_widget_transforms[i] = m_widgets[i].transform;
        }
        
        // For example, 20 data items, a 400-wide panel and 100-wide cells give (20 - 4) × -100 =
        // -1600.
        m_limit_right   = (m_num_data - m_panel.width / m_widget_grid.cellWidth) * -m_widget_grid.cellWidth;
        m_last_position = m_scroll_view_transform.localPosition;
    }

    protected void shift_widgets(bool down)
    {
        // down is true when the content has moved left. The first widget moves to the end and
        // shows the next data item; false does the reverse.
        int sign                    = down ? 1 : -1;
        m_scroll_index             += sign;
        WidgetScrollable widget     = m_widgets[down ? 0 : m_num_widgets - 1];
        Transform widget_transform  = m_widget_transforms[down ? 0 : m_num_widgets - 1];

        // Adjust limits
        m_limit                     -= m_widget_grid.cellWidth * sign;

        // Move widget to the next index.
        widget_transform.localPosition+= new Vector3(m_widget_grid.cellWidth * m_num_widgets, 0.0f, 0.0f) * sign;
        // With 5 widgets, a down shift to scroll index 3 loads data 3 + 4 = 7, and an up shift to
        // index 2 loads data 2.
        widget.populate(m_data[m_scroll_index + (down ? m_num_widgets - 1 : 0)]);

        // Shift the indices over by one.
        for (int i = down ? 0 : m_num_widgets - 1; down ? i < m_num_widgets - 1 : i > 0; i += sign)
        {
            m_widgets[i]            = m_widgets[i + sign];
            m_widget_transforms[i]  = m_widgets[i + sign].transform;
        }

        // Add widget to the end.
        m_widgets[down ? m_num_widgets - 1 : 0]             = widget;
        m_widget_transforms[down ? m_num_widgets - 1 : 0]   = widget_transform;
    }

    protected void snap_to_data(IScrollViewData data)
    {
        // Data not found in m_data is ignored.
        if (System.Array.IndexOf(m_data, data) >= 0)
        {
            if (m_spring_panel == null)
            {
                m_spring_panel = m_scroll_view.GetComponent<SpringPanel>();
            }

            if (m_spring_panel != null && m_spring_panel.enabled)
            {
                m_scroll_view_transform.localPosition = m_spring_panel.target;
                m_spring_panel.AdvanceTowardsPosition(1.0f);
            }
            
            m_panel.clipOffset  = -m_scroll_view_transform.localPosition;
            // Cleared so that calculate_closest_widget does not start a snap step on the old
            // target.
            m_snap_target       = null;

            calculate_closest_widget();

            if (m_closest_widget.Data != m_snap_target)
            {
                m_scan_direction        = 1;
                m_snap_target           = data;
                snap_to_target();
            }
        }
    }

    protected void snap_to_target()
    {
        if (m_closest_widget.Data == m_snap_target)
        {
            m_snap_target = null;
        }
        else
        {
            int data_index = System.Array.IndexOf(m_data, m_closest_widget.Data);
            // At the first data item the scan moves to -1, and at the last to +1, so stepping
            // turns back at the ends.
            if (data_index == 0)
            {
                m_scan_direction = -1;
            }
            else if (data_index == m_data.Length - 1)
            {
                m_scan_direction = 1;
            }

            // One cell per call; Update → calculate_closest_widget → set_closest_widget repeats
            // this until the target is the closest.
            float delta = m_widget_grid.cellWidth * m_scan_direction;
            m_scroll_view_transform.localPosition   += new Vector3(delta, 0.0f, 0.0f);
            m_panel.clipOffset                      -= new Vector2(delta, 0.0f);
        }
    }

    private void spring_to_limits()
    {
        float local_position_x  = m_scroll_view_transform.localPosition.x;
        m_spring_active         = false;
        // Springs only under momentum, when the user is not dragging and no snap is running.
        if (m_scroll_view.dragEffect == UIScrollView.DragEffect.Momentum && !m_scroll_view.isDragging && m_snap_target == null)
        {
            float delta = 0.0f;
            if (local_position_x > 0.0f)
			{
                // Past the left edge (x > 0), it pulls back a fraction of the overshoot: x = 50
                // with power 0.2 gives -10.
                delta                                   = -local_position_x * m_spring_power;
			}
            else if (Mathf.Sign(m_limit_right) == Mathf.Sign(local_position_x) && Mathf.Abs(local_position_x) > Mathf.Abs(m_limit_right))
            {
                delta                                   = (m_limit_right - local_position_x) * m_spring_power;
            }
            
            if (Mathf.Abs(delta) > DEAD_ZONE)
            {
                m_spring_active                         = true;
                m_scroll_view_transform.localPosition  += new Vector3(delta, 0.0f, 0.0f);
                m_panel.clipOffset                     -= new Vector2(delta, 0.0f);
            }
            else
            {
                m_spring_active = false;
            }
        }
    }

    protected override void toggle_additional_input(bool available)
    {
        // Stops the scroll view from taking input when the screen's input is off.
        m_scroll_view.enabled = available;
    }

    protected virtual void Update()
    {                
        if (m_scroll_view_transform != null)
        {
            if (!MathHelper.approximately(m_scroll_view_transform.localPosition, m_last_position) || m_spring_active)
			{
                // Infinite scroll.
                float local_position_x = m_scroll_view_transform.localPosition.x;
                // With m_limit 0, a 400 panel and 100 cells, it shifts down below x = -250 while
                // data remains past the pool, and up above -150 while the scroll index is above 0.
                // Each shift moves both thresholds by one cell.
                if (local_position_x < (m_limit - m_panel.width * 0.5f - m_widget_grid.cellWidth * 0.5f) && m_scroll_index + m_num_widgets < m_num_data)
                {
                    shift_widgets(true);
                }
                else if (local_position_x > (m_limit - m_panel.width * 0.5f + m_widget_grid.cellWidth * 0.5f) && m_scroll_index > 0)
                {
                    shift_widgets(false);
                }

                spring_to_limits();
                m_last_position = m_scroll_view_transform.localPosition;
                calculate_closest_widget();
            }
		}
    }
}
