/*
 * Finds one prize line by machine type and line type and compares its Level against m_bonus_level
 * with the configured comparison. If no prize line is found, the condition answers false without
 * comparing.
 */
using UnityEngine;

public class GameConditionPrizeLineStatus : GameConditionBase
{
    [SerializeField] private int                m_bonus_level       = 0;
    [SerializeField] private CompareType        m_compare_type      = CompareType.Equals;
    [SerializeField] private MachineType        m_machine_type      = MachineType.Invalid;
    [SerializeField] private PrizeLineType      m_prize_line_type   = PrizeLineType.LineA;

    public override bool evaluate()
    {
        PrizeLine prize_line = MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_line(m_machine_type, m_prize_line_type);
        if (prize_line == null)
        {
            return false;
        }

        return GameHelper.compare(prize_line.Level, m_bonus_level, m_compare_type); ;
    }
}
