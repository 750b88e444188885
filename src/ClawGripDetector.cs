/*
 * Tracks which world objects are inside the claw's sphere trigger, keeping a list filled by
 * trigger enter and exit and pruned when the factory reports an object collected. Enter and exit
 * raise the instance events only when the list actually changes, and proximity queries pass the
 * list, collider and radius to a helper. Awake records the starting collider radius, so callers
 * can scale Radius and later restore it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class ClawGripDetector : MonoBehaviour {
    public float OriginalRadius {
        get;
        private set;
    }


    #region Instance
    private SphereCollider m_collider;

    private List<WorldObject> m_collision_list = new List<WorldObject>();

    public event Action<WorldObject> on_object_entered_event;
    public event Action<WorldObject> on_object_exited_event;
    #endregion

    #region Properties
    public List<WorldObject> Collisions {
        get { return m_collision_list; }
        private set { m_collision_list = value; }
    }

    public bool IsColliding {
        get { return m_collision_list.Count > 0; }
    }

    public float Radius {
        get { return m_collider.radius; }
        set { m_collider.radius = value; }
    }
    #endregion

    private void Awake() {
        m_collider = GetComponent<SphereCollider>();
        // Must follow the GetComponent call, because Radius reads the collider.
        OriginalRadius = Radius;

        WorldObjectFactory.on_world_object_collected_event += on_world_object_collected_listener;
    }

    private void OnDestroy() {
        // Removes the handler from the static event so a destroyed detector is no longer called.
        WorldObjectFactory.on_world_object_collected_event -= on_world_object_collected_listener;
    }

    public List<WorldObject> get_close_objects() {
        return GameHelperPC2.get_close_objects(m_collider, Collisions, Radius);
    }

    // There has been an issue where colliding with objects causes the closest object to often return the wrong one, use get_close_objects to be more precise with these cases
    public WorldObject get_closest_object(float radius_multiplier = 1f) {
        // The multiplier scales only the search radius and leaves the collider unchanged, e.g. 0.5
        // with radius 2 searches within 1.
        return GameHelperPC2.calculate_closest_collision(m_collider, Collisions, Radius * radius_multiplier);
    }

    private void on_world_object_collected_listener(WorldObject world_object) {
        if (Collisions.Count > 0) {
            Collisions.Remove(world_object);
        }
    }


    public void OnTriggerEnter(Collider trigger) {
        if (trigger.gameObject.layer == LayerDefinitions.WorldObject) {
            WorldObject world_object = trigger.gameObject.GetComponent<WorldObject>();
            // The Contains check keeps each object listed once, so a repeated enter raises no
            // second event.
            if (world_object != null && !Collisions.Contains(world_object)) {
                Collisions.Add(world_object);
                if (on_object_entered_event != null) {
                    on_object_entered_event(world_object);
                }
            }
        }
    }

    public void OnTriggerExit(Collider trigger) {
        if (trigger.gameObject.layer == LayerDefinitions.WorldObject) {
            WorldObject world_object = trigger.gameObject.GetComponent<WorldObject>();
            // Remove returns false for an object that was never listed, so exits of untracked
            // objects raise no event.
            if (world_object != null && Collisions.Remove(world_object) && on_object_exited_event != null) {
                on_object_exited_event(world_object);
            }
        }
    }
}
