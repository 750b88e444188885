/*
 * Mission generator that produces one mission from exactly one objective generator and one reward
 * generator, gated by GameConditionBase components on the same GameObject. on_setup must run first
 * to cache those conditions and the MissionGenerationActionBase components. generate_mission
 * activates those actions before building the objective. After any mission from it is completed,
 * it reports itself inactive.
 */
using UnityEngine;

public class LinearMissionGenerator : MissionGenerator
{
    [SerializeField] private int m_priority;
    
    [SerializeField] private int m_mission_assistance_grab_threshold;      // Only used by LinearMissionGenerator classes.
    [SerializeField] private int m_mission_assistance_spawn_max;           // Only used by LinearMissionGenerator classes.

    private GameConditionBase[] m_game_conditions;
    private MissionGenerationActionBase[] m_mission_generation_actions;

    public int Priority { get { return m_priority; } }

    /// <summary>
    /// True only while no mission has been completed, every condition evaluates true and the first
    /// objective generator is active. Conditions are checked in component order, and the check
    /// stops at the first false.
    /// </summary>
    public override bool IsGeneratorActive 
    {
        get
        {
            if (NumMissionsCompleted > 0)
                return false;

            for (int i = 0; i < m_game_conditions.Length; i++)
            {
                if (!m_game_conditions[i].evaluate())
                    return false;
            }

            return ObjectiveGenerators[0].IsGeneratorActive;
        }
    }

    public Mission generate_mission()
    {
        // Returns null unless exactly one objective generator and one reward generator are
        // attached.
        if (ObjectiveGenerators.Count != 1 || RewardGenerators.Count != 1)
            return null;

        for (int i = 0; i < m_mission_generation_actions.Length; i++)
            m_mission_generation_actions[i].activate();        // Calls activate for all generation actions in order that they are attached to this completer object.

        ObjectiveBase objective = ObjectiveGenerators[0].generate();
        // LinearMissionGenerator always generate a minimum level reward.
        RewardBase reward = RewardGenerators[0].generate(1f);

        MissionAssistanceData mission_assistance_data = new MissionAssistanceData();
        // Negative inspector values are clamped to 0.
        mission_assistance_data.GrabThreshold = Mathf.Max(m_mission_assistance_grab_threshold, 0);
        mission_assistance_data.SpawnMax = Mathf.Max(m_mission_assistance_spawn_max, 0);
        return new Mission(objective, reward, UniqueGeneratorID, new MissionAssistance(mission_assistance_data));
    }

    public override void on_setup()
    {
		base.on_setup();

        m_game_conditions = GetComponents<GameConditionBase>();
        m_mission_generation_actions = GetComponents<MissionGenerationActionBase>();
    }
}
