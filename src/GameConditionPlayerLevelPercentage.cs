/*
 * Compares, in whole percent, how far the player's XP has moved from the current level's total
 * requirement toward the next level's against a configured percentage.
 */
using UnityEngine;

public class GameConditionPlayerLevelPercentage : GameConditionBase
{
    [SerializeField] private CompareType    m_compare_type  = CompareType.Equals;
    [SerializeField, Range(1, 99)] private int m_percent       = 0;

    public override bool evaluate()
    {

        int next_level = MonoBehaviourSingleton<Player>.Instance.get_total_xp_requirement(MonoBehaviourSingleton<Player>.Instance.Level + 1);
        int prev_level = MonoBehaviourSingleton<Player>.Instance.get_total_xp_requirement(MonoBehaviourSingleton<Player>.Instance.Level);
        // Equal requirements would divide by zero, so the condition answers false instead.
        if (next_level - prev_level == 0)
        {
            return false;
        }
        // Truncated toward zero: requirements 1000 and 1500 with 1240 XP give 240 / 500 * 100 =
        // 48.
        int level_percent = (int)((float)(MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.XP) - prev_level) / (float)(next_level - prev_level) * 100f);
        return GameHelper.compare(level_percent, m_percent, m_compare_type);
    }
}
