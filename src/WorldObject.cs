using UnityEngine;
using System.Collections.Generic;
using System;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Rigidbody))]
public class WorldObject : MonoBehaviour
{
    public const float DEFAULT_DRAG = 2.5f;

    /// <summary>
    /// Triggered when a WorldObject becomes targeted by Claw
    /// 
    /// @event OnWorldObjectTargeted
    /// </summary>
    public static event Action<WorldObject> on_world_object_targeted_event;

    /// <summary>
    /// Shifts the world object's center of mass to aid in spinning objects accuracy
    /// </summary>
    [SerializeField]
    Vector3 m_center_of_mass_override = MathHelper.VECTOR3_ZERO;

    /// <summary>
    /// The material of this targeted prize
    /// </summary>
    [SerializeField]
    private Material m_targeted_material;

    /// <summary>
    /// Cached collider of this world object
    /// </summary>
    private Collider m_collider;

    /// <summary>
    /// Cached mesh renderer of this world object
    /// </summary>
    private MeshRenderer m_mesh;

    /// <summary>
    /// Cached rigidbody of this world object
    /// </summary>
    private Rigidbody m_rigidbody;

    /// <summary>
    /// Cached transform of this world object
    /// </summary>
    private Transform m_transform;

    /// <summary>
    /// The <see cref="AcquisitionType"/> used to obtain this <see cref="WorldObject"/>
    /// </summary>
    /// <value>The type of the acquisition.</value>
    public AcquisitionType AcquisitionType { get; set; }

    /// <summary>
    /// The collider attached to this <see cref="WorldObject"/>
    /// </summary>
    /// <value>The collider.</value>
    public Collider Collider { get { return m_collider; } }

    /// <summary>
    /// The amount of times this world object has been manipulated by the claw
    /// </summary>
    public int GrabsElapsed { get; private set; }

    /// <summary>
    /// Controls physics simulation for the world object. Turns off the rigidbody for when this object is kinematic.
    /// <see cref="Rigidbody.isKinematic"/>
    /// </summary>
    /// <value><c>true</c> if is kinematic; otherwise, <c>false</c>.</value>
    public bool IsKinematic { get { return m_rigidbody.isKinematic; } set { m_rigidbody.isKinematic = value; } }

    /// <summary>
    /// Determines whether the world object is targeted
    /// </summary>
    /// <value><c>true</c> if this instance is targeted; otherwise, <c>false</c>.</value>
    public bool IsTargeted { get { return SharedMaterials.Contains(m_targeted_material); } }

    /// <summary>
    /// The <see cref="LootBase"/> assigned to this world object
    /// </summary>
    public LootBase LootReference { get; set; }

    /// <summary>
    /// The mesh's <see cref="GameObject.layer"/>
    /// </summary>
    /// <value>The mesh layer.</value>
    public int MeshLayer { get { return m_mesh.gameObject.layer; } set { m_mesh.gameObject.layer = value; } }

    /// <summary>
    /// Holds the default materials of this <see cref="WorldObject"/>
    /// </summary>
    private Material[] m_default_materials;

    /// <summary>
    /// <see cref="Transform.parent"/>
    /// </summary>
    /// <value>The parent.</value>
    public Transform Parent { get { return m_transform.parent; } set { m_transform.parent = value; } }
    
    /// <summary>
    /// <see cref="Transform.position"/>
    /// </summary>
    /// <value>The position.</value>
    public Vector3 Position { get { return m_transform.position; } set { m_transform.position = value; } }
    
    /// <summary>
    /// Constructs a save data object from the current WorldObject
    /// </summary>
    /// <value>The save data.</value>
    public WorldObjectSaveData SaveData { get { return new WorldObjectSaveData (this); } }

    /// <summary>
    /// Grabs the screen position of this WorldObject.
    /// If this world object is considered a prize the object's
    /// coordinates get translated down onto the base of the model
    /// since the geometric position is roughly models 'center'
    /// </summary>
    /// <value>The screen position with respect to the 2D orthographic camera</value>
    public Vector2 ScreenPosition
    {
        get
        {
            return GameHelperPC2.screen_position(m_transform, -new Vector3(0, LootReference is LootPrize ? m_collider.bounds.extents.y : 0.0f, 0.0f));
        }
    }
    
    /// <summary>
    /// A <see cref="List"/> copy of <c>MeshRenderer.SharedMaterials</c>
    /// </summary>
    /// <value>The shared materials.</value>
    public List<Material> SharedMaterials { get { return new List<Material>(m_mesh.sharedMaterials); } set { m_mesh.sharedMaterials = value.ToArray(); } }
    
    /// <summary>
    /// The <see cref="SpawnSource"/> of this <see cref="WorldObject"/>
    /// </summary>
    /// <value>The spawn source.</value>
    public SpawnSource SpawnSource { get; set; }
    
    /// <summary>
    /// <see cref="Rigidbody.velocity"/>
    /// </summary>
    /// <value>The velocity.</value>
    public Vector3 Velocity { get { return m_rigidbody.velocity; } set { m_rigidbody.velocity = value; } }

    ///<summary>
    /// Adds a Material to the SharedMaterials list and refreshes this world object's materials
    ///</summary>
    public void add_material(Material material)
    {
        List<Material> materials = SharedMaterials;
        
        if(!materials.Contains(material))
        {
            materials.Add (material);
            SharedMaterials = materials;
        }
    }

    /// <summary>
    /// Apply previously saved data
    /// </summary>
    /// <param name="data">the save data.</param>
    public void apply_data(WorldObjectSaveData data)
    {
        if(data != null)
        {
            m_transform.position = data.Position;
            m_transform.rotation = Quaternion.Euler(data.Rotation);
            m_transform.rigidbody.velocity = Vector3.zero;
            GrabsElapsed = data.GrabsElapsed;
        }
    }

    private void Awake()
    {
        // Cache components
        m_transform = transform;
        m_collider = GetComponent<Collider>();
        m_rigidbody = GetComponent<Rigidbody>();
        m_mesh = GetComponentInChildren<MeshRenderer>();
        m_default_materials = m_mesh.sharedMaterials;

        // Configure rigidbody
        m_rigidbody.centerOfMass = m_center_of_mass_override;
        m_rigidbody.drag = DEFAULT_DRAG;

        // Default acquisition is with the claw
        AcquisitionType = global::AcquisitionType.ClawGrab;

        // Observe statistics event
        Statistics.on_grab_attempts_changed_event += new Action<int>(on_grab_attempts_changed_listener);
    }

    public void on_grab_attempts_changed_listener(int delta)
    {
        if (gameObject.activeSelf)
        {
            GrabsElapsed += delta;
        }
    }

    private void OnDestroy()
    {
        Statistics.on_grab_attempts_changed_event -= new Action<int>(on_grab_attempts_changed_listener);
    }

    private void OnTriggerEnter(Collider trigger)
    {
        // If the collider has a defined 'Targeter' layer, then treat this as a Targeter trigger
        if (trigger.gameObject.layer == LayerDefinitions.Targeter)
        {
            target();
        }
    }

    private void OnTriggerExit(Collider trigger)
    {
        // If the collider has a defined 'Targeter' layer, then treat this as a Targeter trigger
        if (trigger.gameObject.layer == LayerDefinitions.Targeter)
        {
            untarget();
        }
    }

    ///<summary>
    /// Removes a Material from the SharedMaterials list and refreshes this world object's materials
    ///</summary>
    public void remove_material(Material material)
    {
        List<Material> materials = SharedMaterials;
        
        if(materials.Contains(material))
        {
            materials.Remove(material);
            SharedMaterials = materials;
        }
    }
    
    ///<summary>
    /// Resets this world object's material to the original prefab default
    ///</summary>
    public void reset_materials()
    {
        m_mesh.sharedMaterials = m_default_materials;
    }
    
    ///<summary>
    /// Swaps a target material with a replacement in the SharedMaterials
    ///</summary>
    public void swap_material(Material target, Material replacement)
    {
        List<Material> materials = SharedMaterials;

        for (int i = 0; i < materials.Count; ++i)
        {
            if (materials[i] == target)
            {
                materials[i] = replacement;
                break;
            }
        }

        SharedMaterials = materials;
    }
    
    /// <summary>
    /// Swaps the materials and triggers an event notification for this claw item
    /// </summary>
    private void target()
    {
        swap_material(m_default_materials[0], m_targeted_material);

        // Tell everyone about this targeted world object
        if (on_world_object_targeted_event != null)
        {
            on_world_object_targeted_event(this);
        }
    }
    
    public void untarget()
    {
        swap_material(m_targeted_material, m_default_materials[0]);
    }
}
