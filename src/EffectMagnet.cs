/*
 * Magnet effect for the claw. start_effect picks the nearest idle world objects, lowers their drag
 * and tags them with the magnet acquisition type, and FixedUpdate then pulls them toward this
 * transform on every physics step. Random drop distances are chosen up front. The listener,
 * subscribed to ClawLogic's grab-progress event, releases one weighted-random object whenever the
 * claw's travelled distance passes one of them. stop_effect restores drag, clears both lists and
 * unsubscribes; start_effect does nothing while objects are still being pulled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EffectMagnet : MonoBehaviour {
    /// <summary>
    /// Low drag is applied while an object is pulled, and remove_magnet_effect restores
    /// WorldObject.DEFAULT_DRAG.
    /// </summary>
    private const float MAGNET_DRAG = 0.01f;
    private BoostMagnetClaw m_boost_magnet_claw;
    private List<float> m_drop_distances = new List<float>();
    private List<WorldObject> m_pulled_objects = new List<WorldObject>();
    private Vector2 m_start_position = MathHelper.VECTOR2_ZERO;
    private Transform m_transform;
    private void apply_magnet_effect(WorldObject world_object) {
        world_object.rigidbody.drag = MAGNET_DRAG;
        world_object.AcquisitionType = AcquisitionType.BoostMagnetClaw;
    }
    private void Awake() {
        m_transform = base.transform;
    }
    private void FixedUpdate() {
        if (m_pulled_objects.Count != 0 && !Main.IsWorldPaused) {
            foreach (WorldObject pulled_object in m_pulled_objects) {
                // Acceleration scales with the offset to this transform, so distant objects are
                // pulled harder. ForceMode.Acceleration ignores each body's mass.
                pulled_object.rigidbody.AddForce((m_transform.position - pulled_object.transform.position) * BoostMagnetClaw.MagnetStrength, ForceMode.Acceleration);
            }
        }
    }
    public void on_grab_progress_changed_listener(ClawWaitingData data) {
        // Needs at least two pulled objects, since the first one is never released.
        if (m_drop_distances.Count > 0 && m_pulled_objects.Count > 1) {
            // Walks backwards so that RemoveAt(i) does not shift entries not yet visited.
            for (int i = m_drop_distances.Count - 1; i >= 0; i--) {
                if (m_drop_distances[i] <= data.TotalDistanceTravelled) {
                    List<WeightedObject> list = new List<WeightedObject>();
                    for (int j = 0; j < m_pulled_objects.Count; j++) {
                        // Weight 0 at index 0 keeps the object that was nearest at start from
                        // being chosen; the others are weighted by get_object_drop_weight.
                        if (j == 0) {
                            list.Add(new WeightedObject(0));
                        } else {
                            list.Add(new WeightedObject(BoostMagnetClaw.get_object_drop_weight(m_pulled_objects[j])));
                        }
                    }
                    WeightedObject item = WeightedObjectHelper.get_random_weighted_entry(list);
                    // Both lists are built in the same order, so the chosen entry's index
                    // identifies the object to release.
                    WorldObject world_object = m_pulled_objects[list.IndexOf(item)];
                    remove_magnet_effect(world_object);
                    m_pulled_objects.Remove(world_object);
                    m_drop_distances.RemoveAt(i);
                }
            }
        }
    }
    private void remove_magnet_effect(WorldObject world_object) {
        world_object.rigidbody.drag = WorldObject.DEFAULT_DRAG;
        world_object.AcquisitionType = AcquisitionType.BoostMagnetClaw;
    }
    public void start_effect() {
        if (m_pulled_objects.Count == 0) {
            List<WorldObject> list = GameHelperPC2.get_idle_world_objects(false);
            if (list.Count != 0) {
                list.Sort((WorldObject x, WorldObject y) => Vector3.Distance(m_transform.position, x.transform.position).CompareTo(Vector3.Distance(m_transform.position, y.transform.position)));
                // Trims the distance-sorted list to the nearest ObjectsGrabbed entries; e.g. 5
                // objects with ObjectsGrabbed 3 remove indices 4 and 3.
                for (int i = list.Count - 1; i > BoostMagnetClaw.ObjectsGrabbed - 1; i--) {
                    list.RemoveAt(i);
                }
                m_start_position = MonoBehaviourSingleton<Rope>.Instance.XZ;
                // Measures the horizontal distance from the rope's start to the bin limit. It is
                // added to the raise distance so that drop points can fall anywhere along the
                // whole trip.
                float num = Vector2.Distance(m_start_position, MachineManager.CurrentLogic.RopeLimitBinXZ);
                m_pulled_objects.AddRange(list);
                m_pulled_objects.ForEach(delegate(WorldObject x) {
                    apply_magnet_effect(x);
                });
                int num2 = BoostMagnetClaw.get_random_objects_to_drop();
                for (int i = 0; i < num2; i++) {
                    // Each drop distance lies between the rope's minimum raise and the remaining
                    // raise plus the horizontal leg, drawn by a biased lerp with factor 2.
                    float item = MathHelperPC2.random_biased_lerp(MonoBehaviourSingleton<Rope>.Instance.MinRaiseDistance, MonoBehaviourSingleton<Rope>.Instance.DistanceLeftToRaise + num, 2f);
                    m_drop_distances.Add(item);
                }
                // Subscribes only when objects were found, which matches stop_effect unsubscribing
                // only while objects are held.
                ClawLogic.on_grab_progress_changed_event += new Action<ClawWaitingData>(on_grab_progress_changed_listener);
            }
        }
    }
    public void stop_effect() {
        if (m_pulled_objects.Count != 0) {
            m_pulled_objects.ForEach(delegate(WorldObject x) {
                remove_magnet_effect(x);
            });
            m_pulled_objects.Clear();
            m_drop_distances.Clear();
            // Removing with a new delegate works because delegates for the same method and target
            // compare equal.
            ClawLogic.on_grab_progress_changed_event -= new Action<ClawWaitingData>(on_grab_progress_changed_listener);
        }
    }
    private BoostMagnetClaw BoostMagnetClaw {
        get {
            if (m_boost_magnet_claw == null) {
                // Fetched lazily and cached once found. If the boost is not a BoostMagnetClaw, the
                // as-cast yields null and the lookup is retried on the next read.
                m_boost_magnet_claw = MonoBehaviourSingleton<BoostManager>.Instance.get_boost(BoostType.MagnetClaw) as BoostMagnetClaw;
            }
            return m_boost_magnet_claw;
        }
    }
    public List<WorldObject> PulledObjects {
        get {
            // Returns the live list, so callers see, and can change, the current set of pulled
            // objects.
            return m_pulled_objects;
        }
    }
}
