/*
 * Shifts this object's local position by m_offset only in debug builds; release builds are left
 * unchanged.
 */
using UnityEngine;

public class DebugOffset : MonoBehaviour {
    [SerializeField]
    private Vector3 m_offset = MathHelper.VECTOR3_ZERO;
    private void Awake() {
        if (Debug.isDebugBuild) {
            base.transform.localPosition += m_offset;
        }
    }
}
