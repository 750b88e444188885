/*
 * Abstract base for weighted claw-name generators: each has a claw level range and a weight that
 * load and save keep through SaveSystem under a key built from m_id, while subclasses supply
 * generate.
 */
using UnityEngine;

public abstract class ClawNameGeneratorBase : MonoBehaviour, IWeightedObject
{
    [SerializeField]
    private string m_id;
    [SerializeField]
    private int m_weight;
    [SerializeField]
    private int m_minimum_claw_level_limit;
    [SerializeField]
    private int m_maximum_claw_level_limit = int.MaxValue;
    public int MaximumClawLevelLimit
    {
        get { return m_maximum_claw_level_limit; }
    }
    public int MinimumClawLevelLimit
    {
        get { return m_minimum_claw_level_limit; }
    }
    private string SaveKey
    {
        // Generators sharing an m_id share one saved weight.
        get { return "ClawNameGenerator::" + m_id; }
    }
    public int Weight
    {
        get { return m_weight; }
        set { m_weight = value; }
    }
    public void load()
    {
        m_weight = SaveSystem.get_int(this.SaveKey, m_weight);
    }
    public void save()
    {
        SaveSystem.set_int(this.SaveKey, m_weight);
    }
    public abstract string generate();
}
