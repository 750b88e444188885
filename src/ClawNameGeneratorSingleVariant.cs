/*
 * Formats m_name with one random entry from m_variants, which fills the template's {0}, after
 * setting the inherited Weight to zero.
 */
using UnityEngine;

public class ClawNameGeneratorSingleVariant : ClawNameGeneratorBase {
    [SerializeField]
    private string m_name;
    [SerializeField]
    private string[] m_variants;
    private void Awake() {
    }
    public override string generate() {
        Weight = 0;
        return string.Format(m_name, GameHelper.get_random_entry<string>(m_variants));
    }
}
