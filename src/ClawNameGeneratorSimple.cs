/*
 * Name generator that returns the fixed serialized m_name, setting the inherited Weight to zero
 * first.
 */
using UnityEngine;

public class ClawNameGeneratorSimple : ClawNameGeneratorBase {
    [SerializeField]
    private string m_name;
    private void Awake() {
    }
    public override string generate() {
        Weight = 0;
        return m_name;
    }
}
