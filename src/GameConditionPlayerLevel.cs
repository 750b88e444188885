/*
 * Compares the player's current level, as the left operand, against the configured level using the
 * configured comparison type.
 */
using UnityEngine;

public class GameConditionPlayerLevel : GameConditionBase
{
    [SerializeField] private CompareType    m_compare_type  = CompareType.Equals;
    [SerializeField] private int            m_level         = 0;

    public override bool evaluate()
    {
        return GameHelper.compare(MonoBehaviourSingleton<Player>.Instance.Level, m_level, m_compare_type);
    }
}
