/*
 * Shows the prize lines of one machine type as a centered scroll list, with a row of toggles
 * marking which line is centered. Choosing a machine through show rebuilds data, widgets and
 * toggles only when the type changes, and the centering and closest-widget callbacks keep the
 * toggles and the bonus-info transform matched to the centered line. Music is ducked while the
 * screen shows and lifted on dismissal, when the machine's atlas is also unloaded unless it
 * belongs to the current machine.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

/**
 * Displays prize lines and any bonus data the line has.
 */
public class ScreenPrizeLines : ScreenScrollView
{
    [SerializeField]        private UIGrid              m_button_grid;

    private List<UIToggle>  m_prize_line_toggles;
    private MachineType     m_machine_type;
    
    // Properties /////////////////////////////////////////////////////////////
    public MachineType MachineType { get { return m_machine_type; } }
    /// <summary>
    /// Updated when centering finishes and in show(PrizeLine).
    /// </summary>
    public Transform TransformBonusInfo { get; private set; }

    // Public Functions ////////////////////////////////////////////////////////
    public void debug_unveil_prizes()
    {
        var prize_widgets = GetComponentsInChildren<WidgetPrize>();
        
        foreach (var widget in prize_widgets)
        {
        }
    }

    private void on_center_finished_listener()
    {
		GameObject centered_object = m_center_on_child.centeredObject;

		if (centered_object != null)
        {
			var widget = centered_object.GetComponent<WidgetPrizeLineLarge>();

			if (widget != null)
			{
				TransformBonusInfo = widget.TransformBonusInfo;
            
				// Toggle i is on only when data item i is the centered widget's prize line;
				// toggles past the end of m_data are off.
				for (int i = 0; i < m_prize_line_toggles.Count; ++i)
				{
					m_prize_line_toggles[i].value = i < m_data.Length && m_data[i] as PrizeLine == widget.PrizeLine;
				}
			}
		}
    }
    
    protected override void on_dismiss_start()
    {
        base.on_dismiss_start();
        
        // The atlas is kept when the screen's machine is the one currently in use.
        if (MachineManager.CurrentMachine == null || MachineManager.CurrentMachine.MachineType != m_machine_type)
            MonoBehaviourSingleton<UIManager>.Instance.unload_atlas(m_machine_type);
    
        MonoBehaviourSingleton<SoundManager>.Instance.lift_music();
    }
    
    protected override void on_show_start()
    {
        base.on_show_start();
        
        MonoBehaviourSingleton<SoundManager>.Instance.duck_music();
    }
    
    protected override void set_closest_widget(Transform slot_transform)
    {
        base.set_closest_widget(slot_transform);
        
        // Same rule as on_center_finished_listener, comparing each data item with the closest
        // widget's data.
        if (m_closest_widget != null)
        {
            for (int i = 0; i < m_prize_line_toggles.Count; ++i)
                m_prize_line_toggles[i].value = i < m_data.Length && m_data[i] == m_closest_widget.Data;
        }
    }

    private void set_machine(MachineType machine_type)
    {
        // The same type as before rebuilds nothing; data must come before widgets and display,
        // since toggle visibility depends on the length of m_data.
        if (m_machine_type != machine_type)
        {
            m_machine_type = machine_type;
            
            setup_data();
            setup_widgets();
            setup_display();
        }
    }
    
    protected override void setup_data()
    {
        // With MachineType.None the previous m_data is kept.
        if (m_machine_type != MachineType.None)
        {
            m_data = MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_lines(m_machine_type).ToArray();
            SortingHelper.sort(m_data, SortType.Weight);
        }
    }
    
    protected override void setup_display()
    {
        // Toggles are collected once from the button grid in sorted order and reused; each call
        // shows only as many as there are prize lines and switches the first one on.
        if (m_prize_line_toggles == null)
        {
            m_prize_line_toggles = new List<UIToggle>();
            m_prize_line_toggles.AddRange(SortingHelper.get_sorted_component_list<UIToggle>(m_button_grid, false));
        }
        
		for (int i = 0; i < m_prize_line_toggles.Count; ++i)
		{
            NGUITools.SetActive(m_prize_line_toggles[i], m_data != null && i < m_data.Length);
		}
		
        m_prize_line_toggles[0].value = true;
    }
    
	protected override void setup_listeners()
	{
        base.setup_listeners();
        
		if (m_center_on_child != null)
			m_center_on_child.onFinished += on_center_finished_listener;
	}
    
 	public void show(MachineType machine_type)
	{
        show();
        set_machine(machine_type);
	}
	
	/// <summary>
	/// set_machine builds the data before snap_to_data looks for the line; the bonus-info transform
	/// is then read from m_closest_widget after the snap.
	/// </summary>
	public void show(PrizeLine prize_line)
	{
        show();
        set_machine(prize_line.MachineType);
        snap_to_data(prize_line);

        TransformBonusInfo = (m_closest_widget as WidgetPrizeLineLarge).TransformBonusInfo;
    }
}
