/*
 * Static helpers shared across the game, most written as extension methods on Unity components,
 * transforms and lists. Object creation and removal go through a small set of calls: add_child and
 * clone build objects, while destroy and destroy_component pick deferred or immediate destruction
 * by play state, and the other removal helpers route through destroy. Single instances are tracked
 * in a static name-to-behaviour dictionary that instantiate_singleton prunes and checks on every
 * call. A static pause flag, IsWorldPaused, is shared state read by lerp_position_coroutine, and
 * timed callbacks run as coroutines started on the caller's MonoBehaviour, so they stop when that
 * script's coroutines are stopped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// This class will be used for utility methods like helper methods etc.
/// </summary>
public static class GameHelper {
    // RAY_CAST_DISTANCE is used for raycasting and represents how far the ray will travel. 
    private const float RAY_CAST_DISTANCE = 100f;

    /// <summary>
    /// Creates an empty GameObject named child_name under parent with zeroed local position and
    /// rotation and unit scale, then returns a new component of type T on it. When T is Transform
    /// it returns the Transform the GameObject already carries instead of adding a second one.
    /// </summary>
    public static T add_child<T>(this MonoBehaviour parent, string child_name) where T:Component
    {
        // Make a game object
        GameObject go = new GameObject(child_name);

        // Child the new object to the parent.
        go.transform.parent = parent.transform;

        // Reset the new object's transform.
        go.transform.reset_locals();

        // If no component is specified, just return the transform
        if (typeof(T) == typeof(Transform))
        {
            return go.transform as T;
        }

        return go.AddComponent<T>();
    }

    /// <summary>
    /// Does nothing when either argument is null or the child already has this parent. With
    /// preserve_local the child's old local values are written back after reparenting, so a child
    /// at local (1,0,0) sits at (1,0,0) relative to the new parent. Otherwise its locals are reset
    /// to the parent's origin.
    /// </summary>
    public static void add_child_to_parent(Transform child, Transform parent, bool preserve_local = false) {
        if(child != null && parent != null && child.parent != parent) {
            // Initialize to default values.
            Vector3 saved_local_position = Vector3.zero;
            Quaternion saved_local_rotation = Quaternion.identity;
            Vector3 saved_local_scale = Vector3.one;
            if (preserve_local) {
                // Preserve the delta to the new parent.
                saved_local_position = child.localPosition;
                saved_local_rotation = child.localRotation;
                saved_local_scale = child.localScale;
            }

            // Actually do the childing.
            child.parent = parent; 

            // Apply saved information before the childing if requested.
            if (preserve_local) {
                child.localPosition = saved_local_position;
                child.localRotation = saved_local_rotation;
                child.localScale = saved_local_scale;
            }
            else {
                // Reset local transform values.
                child.localPosition = Vector3.zero;
                child.localRotation = Quaternion.identity;
                child.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// Rolls a probability where chance is a fraction in 0..1. Zero or less always fails, and 1 or
    /// more always succeeds. In between it succeeds when Random.value is below chance, so 0.25
    /// succeeds for rolls such as 0.1 and fails for 0.3.
    /// </summary>
    public static bool chance_check(float chance) {
        // Can't be successful if there's nil chance.
        if (chance <= 0) {
            return false;
        }

        return chance >= 1 || Random.value - chance < 0;
    }

    /// <summary>
    /// Instantiates the whole GameObject that comp belongs to and returns the matching component on
    /// the copy. With in_place the copy gets the original's parent and its local position, rotation
    /// and scale. Otherwise the copy keeps the placement Instantiate gives it.
    /// </summary>
    public static T clone<T>(this T comp, bool in_place = true) where T:Component {
        GameObject result = Object.Instantiate(comp.gameObject) as GameObject;
        if (result == null) {
            return null;
        }

        if (in_place) {
            result.transform.parent = comp.transform.parent;
            result.transform.localPosition = comp.transform.localPosition;
            result.transform.localRotation = comp.transform.localRotation;
            result.transform.localScale = comp.transform.localScale;
        }

        return result.GetComponent<T>();
    }

    /// <summary>
    /// Returns true only when value stands in the named relation to target, e.g. compare(3, 5,
    /// LessThan) is true and compare(5, 5, GreaterThan) is false. Each case returns false on a
    /// mismatch and breaks to the final true.
    /// </summary>
    public static bool compare(int value, int target, CompareType search_type) {
        switch (search_type) {
            case CompareType.Equal:
                if (value != target) {
                    return false;
                }
                break;
            case CompareType.GreaterThan:
                if (value <= target) {
                    return false;
                }
                break;
            case CompareType.GreaterThanOrEqual:
                if (value < target) {
                    return false;
                }
                break;
            case CompareType.LessThan:
                if (value >= target) {
                    return false;
                }
                break;
            case CompareType.LessThanOrEqual:
                if (value > target) {
                    return false;
                }
                break;
            // An unrecognised CompareType never matches.
            default:
                return false;
        }
        return true;
    }
    
    /// <summary>
    /// Null is ignored. In play mode destruction is deferred by Object.Destroy, and in the editor
    /// it happens at once.
    /// </summary>
    public static void destroy(GameObject game_object) {
        if (game_object != null) {
            if (Application.isPlaying) {
                Object.Destroy(game_object);
            }
            else {
                // We need to make sure this is not called from within OnValidate()
                // https://docs.unity3d.com/ScriptReference/Object.DestroyImmediate.html
                Object.DestroyImmediate(game_object);
            }
        }
    }

    /// <summary>
    /// Child objects are gathered into a list before any is destroyed, so the transform's child
    /// enumeration is not changed while it is being walked; in the editor destroy removes children
    /// immediately.
    /// </summary>
    public static void destroy_children(this Component parent) {
        List<GameObject> child_game_objects = new List<GameObject>();
        IEnumerator enumerator = parent.transform.GetEnumerator();
        while (enumerator.MoveNext()) {
            Transform child = (Transform)enumerator.Current;
            child_game_objects.Add(child.gameObject);
        }

        child_game_objects.ForEach(delegate(GameObject child) {
            destroy(child);
        });
    }

    /// <summary>
    /// Same two-pass pattern as destroy_children, keeping only direct children that carry a T
    /// component. Grandchildren are never checked on their own.
    /// </summary>
    public static void destroy_children_with_component<T>(Component parent) where T:Component {
        List<GameObject> child_game_objects = new List<GameObject>();
        IEnumerator enumerator = parent.transform.GetEnumerator();
        while (enumerator.MoveNext()) {
            Transform child = (Transform)enumerator.Current;
            if (child.GetComponent<T>() != null) {
                child_game_objects.Add(child.gameObject);
            }
        }

        child_game_objects.ForEach(delegate(GameObject child) {
            destroy(child);
        });
    }

    /// <summary>
    /// Removes a single component, with the same play mode and editor split as destroy.
    /// </summary>
    public static void destroy_component(Component component) {
        if (component != null) {
            if (Application.isPlaying) {
                Object.Destroy(component);
            } else {
                // We need to make sure this is not called from within OnValidate()
                // https://docs.unity3d.com/ScriptReference/Object.DestroyImmediate.html
                Object.DestroyImmediate(component);
            }
        }
    }
    
    /// <summary>
    /// Destroys the whole GameObject the component is attached to, not only the component.
    /// </summary>
    public static void destroy_object(Component component) {
        if (component != null) {
            destroy(component.gameObject);
        }
    }

    /// <summary>
    /// Searches direct children only and returns the first exact name match, or null when none
    /// matches.
    /// </summary>
    public static Transform find_transform_in_children(Transform source, string name) {
        IEnumerator enumerator = source.GetEnumerator();
        while (enumerator.MoveNext()) {
            Transform child = (Transform)enumerator.Current;
            if (child.name == name) {
                return child;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns default(T) on an empty list (null for reference types), so callers cannot tell an
    /// empty list from a stored default value.
    /// </summary>
    public static T first<T>(this IList<T> source) {
        if (source.Count > 0) {
            return source[0];
        }
        // Force the return of a default "empty" value.
        return default(T);
    }

    /// <summary>
    /// Prefixes the scene path with the loaded level name. For Child under Root in a level named
    /// Level1 the result is "Level1/Root/Child".
    /// </summary>
    public static string get_game_object_hierarchy(Transform transform) {
        if(transform == null) {
            return string.Empty;
        }

        string result = null;

        result = Application.loadedLevelName;

        string parent_result = string.Empty + get_game_object_scene_hierarchy(transform.parent);

        result = result + parent_result + "/" + transform.name;

        return result;
    }

    /// <summary>
    /// Recurses up to the root, so each ancestor adds "/name" ahead of its child. A root object
    /// Root returns "/Root", and a null transform ends the recursion with an empty string.
    /// </summary>
    public static string get_game_object_scene_hierarchy(Transform transform) {
        if(transform == null) {
            return string.Empty;
        }

        string parent_result = string.Empty + get_game_object_scene_hierarchy(transform.parent);

        string result = parent_result +  "/" + transform.name;

        return result;
    }

    /// <summary>
    /// Casts a ray and returns the object if one was in its path.
    /// </summary>
    /// <param name="screen_position"></param>
    /// <param name="layer_mask"></param>
    /// <param name="camera"></param>
    /// <returns></returns>
    public static GameObject get_object_from_screen_position(Vector2 screen_position, int layer_mask, Camera camera = null) {
        // Falls back to the main camera when no camera is given.
        if (camera == null) {
            camera = Camera.main;
        }

        if(camera != null) {
            RaycastHit hit;
            // The ray starts at the camera through the screen point, is limited to
            // RAY_CAST_DISTANCE and is filtered by layer_mask. It returns the GameObject owning
            // the hit collider, and null when there is no camera or no hit.
            if(Physics.Raycast(camera.ScreenPointToRay(screen_position), out hit, RAY_CAST_DISTANCE, layer_mask)) {
                return hit.collider.gameObject;
            }
        }

        return null;
    }

    public static T get_random_entry<T>(this IList<T> source) {
        if (source.Count > 0) {
            // The integer overload of Random.Range excludes its maximum, so the index runs from 0
            // to Count - 1.
            return source[Random.Range(0, source.Count)];
        }
        // Force the return of a default "empty" value.
        return default(T);
    }

    /// <summary>
    /// Keyed by GameObject name with "(Clone)" removed. Entries whose objects were destroyed
    /// compare equal to null and are pruned on the next call.
    /// </summary>
    static Dictionary<string, MonoBehaviour> s_instantiated_singletons = new Dictionary<string, MonoBehaviour>();

    /// <summary>
    /// Refuses, logs an error and returns null when a live tracked instance has exactly type T.
    /// Subclasses and base classes of T are not counted as duplicates.
    /// </summary>
    public static T instantiate_singleton<T>(GameObject prefab) where T:MonoBehaviour {
        // Check for existing entries for singletons.
        List<string> remove_list = new List<string>();
        foreach(KeyValuePair<string, MonoBehaviour> entry in s_instantiated_singletons) {
            // Assume the value doesn't exist and add it to the remove list.
            if(entry.Value == null) {
                remove_list.Add(entry.Key);
            }
            // Value exists, check the type and show an error.
            else if(entry.Value.GetType() == typeof(T)){
                Debug.LogError("Duplicate Instantiation Detected! " + entry.Key);
                return null;
            }
        }

        // Remove invalid entries.
        foreach(string entry in remove_list) {
            s_instantiated_singletons.Remove(entry);
        }

        // Load singleton set dessing hierarchy.
        T singleton = null;
        GameObject go = null;

        if (prefab == null) {
            go = new GameObject();
            singleton = go.AddComponent<T>();
        } else {
            // A prefab is copied and its existing T component is taken, which is null when the
            // prefab has none. The new object is still tracked under its name.
            go = Object.Instantiate(prefab) as GameObject;
            singleton = go.GetComponent<T>();
        }

        // Add singleton tracking for existing instances.
        if(go != null) {
            // Replacing with null removes the "(Clone)" suffix, so the tracking key matches the
            // prefab's name.
            go.name = go.name.Replace("(Clone)", null);
            s_instantiated_singletons[go.name] = singleton;
        }

        return singleton;
    }

    /// <summary>
    /// The script's GameObject serves as the prefab, so a copy is made and the script's own object
    /// is left as it is.
    /// </summary>
    public static T instantiate_singleton<T>(T script) where T:MonoBehaviour {
        return instantiate_singleton<T>(script.gameObject);
    }

    // <summary>
    // Game component active state
    // </summary>
    // <param name="mb">Mb.</param>
    public static bool is_active(Behaviour mb) {
        // True only when the behaviour is enabled and its GameObject is active, counting inactive
        // parents.
        return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    // <summary>
    // Game object active state
    // </summary>
    // <param name="go">Go.</param>
    public static bool is_active(GameObject go) {
        return go != null && go.activeInHierarchy;
    }


    public static bool is_index_valid<T>(this IList<T> source, int index) {
        return (index >= 0 && index < source.Count);
    }

    /// <summary>
    /// Requires a dot in the path, as in a file extension. Accepts paths under "Assets/Resources/"
    /// or any path starting with the project root. For a data path of "/proj/Assets" that root is
    /// "/proj/".
    /// </summary>
    public static bool is_resource(string path) {
        if(!path.Contains(".")) {
            return false;
        }

        if(path.StartsWith("Assets/Resources/")) {
            return true;
        }

        string app_path = Application.dataPath.Substring(0, Application.dataPath.LastIndexOf("Assets"));
        if(path.StartsWith(app_path)) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Like first, returns default(T) for an empty list.
    /// </summary>
    public static T last<T>(this IList<T> source) {
        if (source.Count > 0) {
            int index = source.Count - 1;
            return source[index];
        }
        // Force the return of a default "empty" value.
        return default(T);
    }

    // Always use this method to set/reset the paused state.
    public static bool IsWorldPaused {
        // Plain static flag with no events, read by lerp_position_coroutine each frame.
        get {
            return GameHelper.m_world_paused;
        }

        set {
            GameHelper.m_world_paused = value;
        }
    }

    static bool m_world_paused = false;

    /// <summary>
    /// Moves target's local position from start toward end over duration seconds of unpaused time.
    /// With a duration of 2 and a frame time of 0.5, t steps through 0, 0.25, 0.5 and 0.75, and the
    /// loop ends when it reaches 1. It does nothing for a null target or a duration of zero or
    /// less.
    /// </summary>
    public static IEnumerator lerp_position_coroutine(Transform target, Vector3 start_position, Vector3 end_position, float duration) {
        if (target != null && duration > 0) {
            float time = 0f;
            float t = 0f;

            while (t < 1f) {
                // While paused, time does not advance, but the loop still yields every frame, so
                // the move resumes where it stopped.
                if(!IsWorldPaused) {
                    // Ends early if the target is destroyed or deactivated mid-move.
                    if (target == null || target.gameObject.activeInHierarchy == false) {
                        yield break;
                    }

                    target.localPosition = Vector3.Lerp(start_position, end_position, t);

                    time += Time.deltaTime;

                    t = time / duration;
                }

                yield return new WaitForEndOfFrame();
            }

            if (target != null) {
                target.localPosition = end_position;
            }
        }
    }

    /// <summary>
    /// Removes and returns the last element, treating the list as a stack. On an empty list it
    /// returns default(T) and leaves the list as it is.
    /// </summary>
    public static T pop<T>(this IList<T> source) {
        if (source.Count > 0) {
            int index = source.Count - 1;
            T result = source[index];
            source.RemoveAt(index);
            return result;
        }
        // Force the return of a default "empty" value.
        return default(T);
    }

    public static void reset_locals(this Transform transform) {
        transform.localPosition = MathHelper.VECTOR3_ZERO;
        transform.localRotation = MathHelper.QUATERNION_IDENTITY;
        transform.localScale = MathHelper.VECTOR3_ONE;
    }

    // Sets the enabled state of all behaviors.
    public static void set_enabled<T>(this IList<T> source, bool value) where T:MonoBehaviour {
        // Null entries are skipped instead of throwing.
        for(int i = 0; i < source.Count; ++i) {
            if(source[i] != null) {
                source[i].enabled = value;
            }
        }
    }

    /// <summary>
    /// All set_locals overloads funnel into the Transform-to-Transform version, which copies local
    /// position, rotation and scale but not the parent.
    /// </summary>
    public static void set_locals(this GameObject copy_to, GameObject copy_from) {
        set_locals(copy_to.transform, copy_from.transform);
    }

    public static void set_locals(this GameObject copy_to, Transform copy_from) {
        set_locals(copy_to.transform, copy_from);
    }

    public static void set_locals(this Transform copy_to, GameObject copy_from) {
        set_locals(copy_to, copy_from.transform);
    }

    public static void set_locals(this Transform copy_to, Transform copy_from) {
        copy_to.localPosition = copy_from.localPosition;
        copy_to.localRotation = copy_from.localRotation;
        copy_to.localScale = copy_from.localScale;
    }

    [System.Serializable]
    public class Pair<T, U> {
        public Pair() {
        }

        public Pair(T t, U u) {
            set(t,u);
        }

        public void set(T t, U u) {
            First = t;
            Second = u;
        }

        public T First {
            get {
                return this.first;
            }

            set {
                first = value;
            }
        }

        public U Second {
            get {
                return this.second;
            }

            set {
                second = value;
            }
        }

        [SerializeField]
        T first;
        [SerializeField]
        U second;
    }

    /// <summary>
    /// Works depth-first, processing children before their parent. On every object it destroys all
    /// components except Transform, mesh and sprite renderers, mesh filters, animators, legacy
    /// animations and particle systems.
    /// </summary>
    public static void strip_down_to_visual_only(GameObject obj) {
        if (obj != null) {
            IEnumerator enumerator = obj.transform.GetEnumerator();
            while (enumerator.MoveNext()) {
                Transform child = (Transform)enumerator.Current;
                strip_down_to_visual_only(child.gameObject);
            }

            int kept_count = 0;
            foreach (Component comp in obj.GetComponents<Component>()) {
                if (!(comp is Transform) &&
                    !(comp is MeshRenderer) &&
                    !(comp is SpriteRenderer) &&
                    !(comp is MeshFilter) &&
                    !(comp is Animator) &&
                    !(comp is Animation) &&
                    !(comp is ParticleSystem)) {
                    Object.Destroy(comp);
                } else {
                    ++kept_count;
                }
            }

            // If it only has a transform and no child objects, remove it entirely
            if (kept_count == 1 && obj.transform.childCount == 0) {
                Object.Destroy(obj);
            }
        }
    }
    
    /// <summary>
    /// A delay of zero or less waits one fixed update, or only the end of the frame when
    /// end_of_frame is set. A positive delay waits that many seconds, followed by the end of the
    /// frame when requested, before the action runs.
    /// </summary>
    private static IEnumerator wait_routine(System.Action action, float delay, bool end_of_frame) {
        if (delay <= 0) {
            if (!end_of_frame) {
                yield return new WaitForFixedUpdate();
            }
        } else {
            yield return new WaitForSeconds(delay);
        }

        if (end_of_frame) {
            yield return new WaitForEndOfFrame();
        }

        action.Invoke();
    }

    /// <summary>
    /// The coroutine is started only when the script's GameObject is active in the hierarchy.
    /// Otherwise the action is dropped without being called.
    /// </summary>
    public static void wait_to_call(this MonoBehaviour script, System.Action action, float delay = 0, bool end_of_frame = false) {
        if(script.gameObject.activeInHierarchy) {
            script.StartCoroutine(wait_routine(action, delay, end_of_frame));
        }
    }

    /// <summary>
    /// With stop_all_first, every coroutine running on this script is stopped, including pending
    /// wait_to_call actions started on it.
    /// </summary>
    public static void start_coroutine(this MonoBehaviour script, IEnumerator routine, bool stop_all_first) {
        if (stop_all_first) {
            script.StopAllCoroutines();
        }

        script.StartCoroutine(routine);
    }
}
