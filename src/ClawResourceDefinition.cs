/*
 * Inspector-configured definition of one claw type. It holds a utility score, a unique string ID,
 * resource IDs for the claw prefab and its widget, and two material arrays. request_claw_logic
 * turns the prefab resource into a live ClawLogic on demand, and the other members are read-only
 * accessors over the serialized fields.
 */
using System;
using UnityEngine;

public class ClawResourceDefinition : MonoBehaviour, IUtilityObject {
    [SerializeField]
    private float m_utility;
    [SerializeField]
    private string m_unique_id;
    [SerializeField]
    private ResourceID m_resource_id;
    [SerializeField]
    private ResourceID m_widget_id;
    [SerializeField]
    private Material[] m_materials_primary;
    [SerializeField]
    private Material[] m_materials_secondary;
    /// <summary>
    /// Implemented explicitly, so the utility can be read only through an IUtilityObject reference.
    /// </summary>
    float IUtilityObject.Utility {
        get {
            return m_utility;
        }
    }
    /// <summary>
    /// Loads and instantiates the prefab on every call, so each caller gets a new object. Returns
    /// null if loading fails or the instance has no ClawLogic component.
    /// </summary>
    public ClawLogic request_claw_logic() {
        GameObject prefab = ResourceManager.load_prefab(m_resource_id);
        if (prefab != null) {
            ClawLogic claw_logic = ((GameObject)UnityEngine.Object.Instantiate(prefab)).GetComponent<ClawLogic>();
            if (claw_logic != null) {
                return claw_logic;
            }
        }
        return null;
    }
    public Material[] MaterialsPrimary {
        get {
            return m_materials_primary;
        }
    }
    public Material[] MaterialsSecondary {
        get {
            return m_materials_secondary;
        }
    }
    public string UniqueID {
        get {
            return m_unique_id;
        }
    }
    public ResourceID WidgetID {
        get {
            return m_widget_id;
        }
    }
}
