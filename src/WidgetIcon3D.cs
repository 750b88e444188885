/*
 * Holds one 3D prefab as a child of this transform, removing previous children on each init. It
 * puts the prefab on the interface layer and spins it about its local Y axis by RotationSpeed
 * degrees every frame.
 */
using UnityEngine;

/// <summary>
/// A widget that represents a 3D prefab.
/// </summary>
public class WidgetIcon3D : MonoBehaviour
{
    [SerializeField] float m_rotation_speed  = 0f;

    /// <summary>
    /// This is cached by clear. Until init or clear runs it stays null and Update does nothing.
    /// </summary>
    Transform m_transform = null;

    //
    // Properties
    //
    public float RotationSpeed
    {
        get { return m_rotation_speed; }
        set { m_rotation_speed = value; }
    }

    //
    // Methods
    //
    public void clear()
    {
        // Destroy is deferred to the end of the frame, so old children still exist while init adds
        // the new one.
        if(m_transform == null)
            m_transform = transform;

        // Destroy existing children nicely.
        foreach(Transform t in m_transform)
            GameObject.Destroy(t.gameObject);
    }

    public void init(GameObject obj)
    {
        clear(); // Remove previous children.

        if(obj != null)
        {
            GameHelper.add_child_to_parent(obj.transform, m_transform, false);
            NGUITools.SetLayer(obj, LayerDefinitions.Interface);
            var sprite_renderers = obj.GetComponentsInChildren<SpriteRenderer>();
            // Every sprite renderer moves below its old order by the renderer count plus one. For
            // example, 3 renderers at order 0 all become -4.
            foreach(var sr in sprite_renderers)
                sr.sortingOrder -= sprite_renderers.Length + 1;
        }
    }

    void Update()
    {
        if(m_transform != null && m_rotation_speed != 0.0f)
            m_transform.Rotate(0.0f, m_rotation_speed, 0.0f);
    }
}
