/*
 * Builds a claw name by formatting m_name with one random entry from each of two string arrays,
 * after setting the inherited Weight to zero.
 */
using UnityEngine;

public class ClawNameGeneratorDoubleVariant : ClawNameGeneratorBase {
    [SerializeField]
    private string m_name;
    [SerializeField]
    private string[] m_variant_primary;
    [SerializeField]
    private string[] m_variants_secondary;
    private void Awake() {
    }
    public override string generate() {
        Weight = 0;
        // {0} receives the primary pick and {1} the secondary; e.g. "{0} {1} Claw" with "Red" and
        // "Mega" gives "Red Mega Claw".
        return string.Format(m_name, GameHelper.get_random_entry<string>(m_variant_primary), GameHelper.get_random_entry<string>(m_variants_secondary));
    }
}
