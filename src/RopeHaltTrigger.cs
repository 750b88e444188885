/*
 * Stops the rope's descent when this trigger touches a collider on the named layer; the rope
 * ignores the call unless it is lowering.
 */
using UnityEngine;

//used to make the rope halt down once colliding with something
public class RopeHaltTrigger : MonoBehaviour
{
    public int TargetLayer
    {
        get
        {
            // The layer name is resolved once and cached; the nullable field records whether that
            // lookup has happened.
            if (m_target_layer == null)
            {
                m_target_layer = LayerMask.NameToLayer(m_target_layer_name);
            }
            return (int)m_target_layer;
        }
    }

    [SerializeField]
    private string m_target_layer_name;

    private int? m_target_layer;

    public void OnTriggerEnter(Collider other_collider)
    {
        if (TargetLayer == other_collider.gameObject.layer)
        {
            MonoBehaviourSingleton<Rope>.Instance.halt_lowering();
        }
    }
}
