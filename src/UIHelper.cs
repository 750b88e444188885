/*
 * Static helpers and extensions for NGUI widgets, tweens, animations and particles. The play
 * methods return how long the longest item runs, so callers can wait that long. The tween helpers
 * find the last tween to finish by comparing delay plus duration. Other helpers instantiate
 * prefabs under a parent, count a label toward a target, mirror curves and convert world bounds to
 * UI size.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public static class UIHelper
{
    public static GameObject attach_widget(ResourceID resource_id, Transform parent)
    {
        // Null input returns before the parent is touched. The parent's children are still
        // destroyed if the prefab then fails to load.
        if (resource_id == null || parent == null)
        {
            return null;
        }
        
        GameHelper.destroy_children(parent);

        GameObject prefab = ResourceManager.load_prefab(resource_id);

        if (prefab == null)
        {
            return null;
        }

        GameObject instance = Object.Instantiate(prefab) as GameObject;
        // Removes the "(Clone)" suffix Unity adds, so the instance keeps the prefab's name.
        instance.name = instance.name.Replace("(Clone)", null);

        GameHelper.add_child_to_parent(instance.transform, parent, false);

        return instance;
    }

    public static TweenRotation begin_rotation(Component comp, float duration, Vector3 from, Vector3 to)
    {
        return begin_rotation(comp.gameObject, duration, from, to);
    }

    public static TweenRotation begin_rotation(GameObject obj, float duration, Vector3 from, Vector3 to)
    {
        TweenRotation rotation_tween = TweenRotation.Begin<TweenRotation>(obj, duration);
        rotation_tween.from = from;
        rotation_tween.to = to;
        rotation_tween.ResetToBeginning();

        // A zero or negative duration snaps to the end rotation at once and disables the tween.
        if (duration <= 0.0f)
        {
            rotation_tween.Sample(1.0f, true);
            rotation_tween.enabled = false;
        }

        return rotation_tween;
    }

    public static float get_tween_duration(UITweener[] tweens)
    {
        if (tweens == null || tweens.Length == 0) return 0f;

        // Starts from the first entry. A null first entry is replaced by the first non-null tween.
        UITweener last_tween = tweens[0];

        foreach (UITweener tween in tweens)
        {
            // Example: tween A with delay 0.5 and duration 1 ends at 1.5; tween B with delay 0 and
            // duration 2 ends at 2. B wins and 2 is returned.
            if (tween != null && (last_tween == null || (tween.delay + tween.duration) > (last_tween.delay + last_tween.duration)))
            {
                last_tween = tween;
            }
        }

        return last_tween != null ? last_tween.delay + last_tween.duration : 0f;
    }

    /// <summary>
    /// Counts current toward target by a fraction of the remaining gap on each fixed-update step,
    /// shows it as a grouped whole number, then calls callback.
    /// </summary>
    public static IEnumerator incrememnt_text(UILabel label, float current, float target, System.Action callback, float frame_delta = 0.1f)
    {
        bool updating = true;

        while (updating)
        {
            yield return new WaitForFixedUpdate();

            float delta = target - current;
            // Stops once rounding toward the target reaches it: floor when counting down, ceiling
            // when counting up. Example: from 0 to 100 with frame_delta 0.1, the steps go 10, 19,
            // 27.1, and so on.
            if (Mathf.Sign(delta) < 0f && Mathf.FloorToInt(current) == target)
            {
                current = target;
                updating = false;
            }
            else if (Mathf.Sign(delta) > 0f && Mathf.CeilToInt(current) == target)
            {
                current = target;
                updating = false;
            }
            else
            {
                // A step is never larger than the remaining gap, so the count does not overshoot.
                current += Mathf.Sign(delta) * Mathf.Min(frame_delta * Mathf.Abs(delta), Mathf.Abs(delta));
            }

            label.text = current.ToString("N0");
        }

        if (callback != null)
        {
            callback();
        }

        yield return null;
    }

    public static bool is_any_tween_playing(UITweener[] tweens)
    {
        if (tweens != null)
        {
            foreach (UITweener tween in tweens)
            {
                if (tween != null && tween.enabled)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Centre relative to the pivot. Example: a bottom-left pivot, offset (0,0), with width 100 and
    /// height 40 gives (50,20); a centred pivot gives (0,0).
    /// </summary>
    public static Vector2 local_center(this UISprite sprite)
    {
        Vector2 offset = sprite.pivotOffset;

        return new Vector2((0.5f - offset.x) * sprite.width, (0.5f - offset.y) * sprite.height);
    }

    /// <summary>
    /// Reflects the curve on both axes: each key's time and value become one minus themselves. Keys
    /// are copied out and removed, then re-added, and tangents are left as they were.
    /// </summary>
    public static void mirror(this AnimationCurve curve)
    {
        int index = 0;
        Keyframe[] keys = new Keyframe[curve.keys.Length];

        while (curve.keys.Length > 0)
        {
            keys[index++] = curve.keys[0];
            curve.RemoveKey(0);
        }

        index = 0;

        for (; index < keys.Length; index++)
        {
            keys[index].value = 1f - keys[index].value;
            keys[index].time = 1f - keys[index].time;

            curve.AddKey(keys[index]);
        }
    }

    public static float play_animations(Animation[] animations)
    {
        if (animations == null || animations.Length == 0) return 0f;

        float max_seconds = 0f;

        foreach (Animation animation in animations)
        {
            if (animation != null)
            {
                NGUITools.SetActive(animation, true);

                animation.enabled = true;
                animation.Play();

                // The clip's length is read, so each non-null animation needs a clip assigned.
                max_seconds = Mathf.Max(max_seconds, animation.clip.length);
            }
        }

        return max_seconds;
    }

    public static float play_particles(ParticleSystem[] particle_systems)
    {
        float max_seconds = 0f;

        // No null check is made on the array itself.
        foreach (ParticleSystem particle_system in particle_systems)
        {
            // Only active systems restart from time zero. The result is the largest startLifetime
            // plus startDelay among them, or 0 if none are active.
            if (particle_system != null && particle_system.gameObject.activeInHierarchy)
            {
                particle_system.time = 0f;
                particle_system.Play();

                max_seconds = Mathf.Max(max_seconds, particle_system.startLifetime + particle_system.startDelay);
            }
        }

        return max_seconds;
    }

    public static UITweener play_tweens(UITweener[] tweens, bool forward = true, bool reset = true)
    {
        if (tweens == null || tweens.Length == 0) return null;

        UITweener last_tween_to_end = tweens[0];

        foreach (UITweener tween in tweens)
        {
            if (tween != null)
            {
                if (reset)
                {
                    // Reset applies only when playing forward; it is ignored for reverse playback.
                    if (forward)
                    {
                        tween.ResetToBeginning();
                    }
                }

                if (forward)
                {
                    tween.PlayForward();
                }
                else
                {
                    tween.PlayReverse();
                }

                if (last_tween_to_end == null || (tween.delay + tween.duration) > (last_tween_to_end.delay + last_tween_to_end.duration))
                {
                    last_tween_to_end = tween;
                }
            }
        }

        // Returns null when the array is null, empty or holds only nulls.
        return last_tween_to_end;
    }

    public static void reparent(this Component component, Transform parent, bool reset_locals = false)
    {
        component.transform.parent = parent;

        if (reset_locals)
        {
            GameHelper.reset_locals(component.transform);
        }

        // Only active child widgets are notified, because inactive ones are not gathered.
        System.Array.ForEach(component.GetComponentsInChildren<UIWidget>(), (x) => { x.ParentHasChanged(); });
    }

    /// <summary>
    /// Updates animation to t = 0 without playing the animation
    /// </summary>
    public static void reset(this Animation animation)
    {
        animation.Rewind();
        animation.Play();
        animation.Sample();
        animation.Stop();
    }

    public static void reset_tweens(UITweener[] tweens)
    {
        if (tweens != null)
        {
            foreach (UITweener tween in tweens)
            {
                if (tween != null)
                {
                    tween.ResetToBeginning();
                    // Disabling the tweens makes is_any_tween_playing report them as stopped.
                    tween.enabled = false;
                }
            }
        }
    }

    public static void set_alpha(this UIWidget[] widgets, float alpha)
    {
        foreach (UIWidget widget in widgets)
        {
            if (widget != null)
            {
                widget.alpha = alpha;
            }
        }
    }

    public static void set_available(this IList<UIButton> list, bool value)
    {
        // Unlike the other setters, this has no per-element null check.
        foreach (UIButton button in list)
        {
            button.IsAvailable = value;
        }
    }

    public static void set_text(this UILabel[] labels, string text)
    {
        foreach (UILabel label in labels)
        {
            if (label != null)
            {
                label.text = text;
            }
        }
    }

    public static void stop_particles(ParticleSystem[] particle_systems, bool clear)
    {
        // The array itself must not be null.
        foreach (ParticleSystem particle_system in particle_systems)
        {
            if (particle_system != null)
            {
                particle_system.Stop();

                if (clear)
                {
                    particle_system.Clear();
                }
            }
        }
    }

    public static Vector2 ui_size(this Bounds bounds, int layer)
    {
        // Objects on the interface layer are measured with the UI camera; all others use the main
        // game camera.
        Camera camera = layer == LayerDefinitions.Interface ? UICamera.mainCamera : Main.Camera;
        Vector3 screen_min = camera.WorldToScreenPoint(bounds.min);
        Vector2 screen_size = camera.WorldToScreenPoint(bounds.max) - screen_min;

        // Converts screen pixels to UI units using the first UIRoot's manual height. Example: 200
        // pixels on a 1080-pixel-high screen with manual height 720 gives about 133.3.
        return screen_size * (UIRoot.list[0].manualHeight / (float)Screen.height);
    }
}
