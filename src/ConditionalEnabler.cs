/*
 * On Awake, finds each listed component's public enabled property by reflection and sets it to
 * Application.isPlaying, so the components are on in play mode and off otherwise. Components
 * without that property are left alone.
 */
using System.Reflection;
using UnityEngine;

public class ConditionalEnabler : MonoBehaviour {
    [SerializeField]
    private Component[] m_disable_in_edit_mode;
    private void Awake() {
        if (m_disable_in_edit_mode != null) {
            Component[] components = m_disable_in_edit_mode;
            for (int i = 0; i < components.Length; i++) {
                PropertyInfo property = components[i].GetType().GetProperty("enabled");
                if (property != null) {
                    property.SetValue(components[i], Application.isPlaying, null);
                }
            }
        }
    }
}
