/*
 * Destroys its own GameObject on Awake, but only in the editor and only when the inspector flag or
 * the static TEST_IN_EDITOR is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeviceBasedDestroy : MonoBehaviour {
    [SerializeField]
    private List<iPhoneGeneration> m_black_listed_iphones;
    [SerializeField]
    private bool m_test_in_editor;
    private static bool TEST_IN_EDITOR;
    private void Awake() {
        if (Application.isEditor && (m_test_in_editor || TEST_IN_EDITOR)) {
            Object.Destroy(base.gameObject);
        }
    }
}
