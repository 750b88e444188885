/*
 * Creates, pools, queues and persists the physical loot objects of the current machine.
 * spawn_world_object places each object, hides it and adds it to both SpawnedObjects and a queue.
 * A single coroutine loop then dequeues objects one interval apart, and each one's sequence
 * activates it, with extra effects for rare loot. acquire notifies the loot, parks the object in a
 * pool keyed by resource ID and may start a random wave. On a machine change the old machine's
 * objects are written to SaveSystem and the new machine's objects are rebuilt from it; Awake must
 * run before on_world_setup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(SpawnLogic))]
public class WorldObjectFactory : MonoBehaviourSingleton<WorldObjectFactory>
{
    /// <summary>
    /// A box centred on the origin with extents of 50 on each axis. save_spawned_objects skips
    /// objects outside it, so an object at y = 60 is not saved.
    /// </summary>
    private static readonly Bounds WORLD_OBJECT_BOUNDS = new Bounds(MathHelper.VECTOR3_ZERO, new Vector3(100.0f, 100.0f, 100.0f));
    /// <summary>
    /// Parking spot for pooled objects. At y = 100 it lies outside WORLD_OBJECT_BOUNDS.
    /// </summary>
    private static readonly Vector3 POOL_POSITION = new Vector3(0.0f, 100.0f, 0.0f);

    [SerializeField] private Shader m_shader_low_end_device = null;
    /// <summary>
    /// spawn_wave does nothing until Statistics.NumLootAquired reaches this count.
    /// </summary>
    [SerializeField] private int m_spawning_unlock_acquire_count = 0;
    /// <summary>
    /// Per-object weights summed by get_population_value. spawn_wave compares that sum with
    /// m_population_spawn_threshold.
    /// </summary>
    [SerializeField] private int m_population_capsule_value = 0;
    [SerializeField] private int m_population_prize_value = 0;
    [SerializeField] private int m_population_spawn_threshold = 0;
    /// <summary>
    /// Inclusive limits on the size of one wave. spawn_wave adds one to the maximum because
    /// Random.Range excludes its upper bound.
    /// </summary>
    [SerializeField] private int m_spawn_wave_min = 0;
    [SerializeField] private int m_spawn_wave_max = 0;
    /// <summary>
    /// Seconds the queue loop waits after starting each object's spawn sequence.
    /// </summary>
    [SerializeField] private float m_spawn_wave_interval = 0.0f;
    [SerializeField] private GameObject m_rare_spawn_fx_prefab = null;
    /// <summary>
    /// Seconds between starting the rare particle effect and activating the object.
    /// </summary>
    [SerializeField] private float m_rare_spawn_fx_delay = 0.0f;
    [SerializeField] private TemporaryDragEffect.Options m_rare_spawn_effect_settings = null;

    private Transform m_transform = null;
    private List<WorldObject> m_spawned_objects = new List<WorldObject>(100);
    private Queue<WorldObject> m_spawn_queue = new Queue<WorldObject>();
    /// <summary>
    /// Number of objects the running queue loop still has to dequeue. Calls made while the loop
    /// runs add to this count instead of starting a second loop.
    /// </summary>
    private int m_spawn_queue_count = 0;
    /// <summary>
    /// Rare spawn particle systems, reused once they and all their children stop playing. The list
    /// only grows.
    /// </summary>
    private List<ParticleSystem> m_pool_spawn_fx_rare = new List<ParticleSystem>();
    /// <summary>
    /// Inactive objects keyed by loot.ResourceID.ID, so an object is reused only for loot that uses
    /// the same resource.
    /// </summary>
    private Dictionary<int, List<WorldObject>> m_pool_objects = new Dictionary<int, List<WorldObject>>();
    private SpawnLogic m_spawn_logic = null;

    public static event Action<WorldObject> on_object_spawned_event = null;
    public static event Action on_objects_loaded_event = null;
    public static event Action<WorldObject> on_world_object_collected_event = null;

    /// <summary>
    /// Ignores null. The object goes back to the pool before the collected event and spawn_wave
    /// run. So listeners see it already hidden, and the population check no longer counts it.
    /// </summary>
    public void acquire(WorldObject world_object)
    {
        if(world_object != null)
        {
            if(world_object.LootReference != null)
            {
                // Acquisition position relies on acquisition type.
                // Touch: Send loot to origin position.
                // Other: Target the object that was grabbed with the claw.
                Vector3 acquisition_screen_position = (world_object.AcquisitionType == AcquisitionType.Touch) ? (Vector3)GameHelperPC2.screen_position(MachineManager.CurrentLogic.FlyoffOrigin, MathHelper.VECTOR3_ZERO) : (Vector3)world_object.ScreenPosition;
                Vector3? acquisition_world_position = (world_object.AcquisitionType == AcquisitionType.Touch) ? MachineManager.CurrentLogic.FlyoffOrigin.position : world_object.Position;
                world_object.LootReference.on_acquisition(world_object.AcquisitionType, acquisition_screen_position, acquisition_world_position, world_object.GrabsElapsed);
            }

            return_to_pool(world_object);

            if(WorldObjectFactory.on_world_object_collected_event != null)
            {
                WorldObjectFactory.on_world_object_collected_event(world_object);
            }

            spawn_wave();
        }
    }

    /// <summary>
    /// Acquires the first spawned object whose loot UniqueID matches. The break is required:
    /// acquire removes the object from SpawnedObjects and may add new ones through spawn_wave, and
    /// continuing a foreach over a changed List throws.
    /// </summary>
    public void debug_collect(string id)
    {
        foreach(WorldObject world_object in SpawnedObjects)
        {
            if(world_object.LootReference.UniqueID == id)
            {
                acquire(world_object);
                break;
            }
        }
    }

    public void debug_collect_random_spawned_object()
    {
        // acquire ignores a null argument.
        acquire(GameHelper.get_random_entry<WorldObject>(SpawnedObjects));
    }

    public void debug_collect_random_spawned_object<T>() where T : LootBase
    {
        // Filters with is, so loot of a subclass of T also qualifies, unlike the exact type test
        // in is_spawned.
        acquire(GameHelper.get_random_entry<WorldObject>(SpawnedObjects.FindAll(_ => _.LootReference is T)));
    }

    /// <summary>
    /// Registers the singleton. It also caches the transform and the SpawnLogic that
    /// RequireComponent guarantees on the same object.
    /// </summary>
    private void Awake()
    {
        MonoBehaviourSingleton<WorldObjectFactory>.Instance = this;
        m_transform = transform;
        m_spawn_logic = GetComponent<SpawnLogic>();
    }

    /// <summary>
    /// Destroys every spawned and pooled object and empties both collections. The spawn queue and
    /// the rare effect pool are left untouched, which is why load_world_objects clears the queue
    /// itself first.
    /// </summary>
    public void clear_all_world_objects()
    {
        foreach(WorldObject obj in SpawnedObjects)
        {
            Destroy(obj.gameObject);
        }

        SpawnedObjects.Clear();

        foreach(KeyValuePair<int, List<WorldObject>> pair in m_pool_objects)
        {
            foreach(WorldObject obj in pair.Value)
            {
                Destroy(obj.gameObject);
            }
        }

        m_pool_objects.Clear();
    }

    private void evaluate_shader(WorldObject world_object)
    {
    }

    /// <summary>
    /// Adds the prize weight for each LootPrize and the capsule weight for each LootCapsule; any
    /// other loot adds nothing. For example, with prize weight 3 and capsule weight 1, two prizes
    /// and one capsule give 7.
    /// </summary>
    private int get_population_value(IEnumerable world_objects)
    {
        var total = 0;

        foreach(WorldObject world_object in world_objects)
        {
            if(world_object.LootReference is LootPrize)
            {
                total += m_population_prize_value;
            }
            else if(world_object.LootReference is LootCapsule)
            {
                total += m_population_capsule_value;
            }
        }

        return total;
    }

    /// <summary>
    /// Takes the first pooled system that is not playing and has no playing system in its
    /// hierarchy; GetComponentsInChildren also returns the root's own system. If none is free, a
    /// new instance is created under the factory and kept in the pool.
    /// </summary>
    private ParticleSystem get_rare_spawn_fx()
    {
        var fx_count = m_pool_spawn_fx_rare.Count;
        for(var i = 0; i < fx_count; i++)
        {
            if(!m_pool_spawn_fx_rare[i].isPlaying)
            {
                var sub_fx = m_pool_spawn_fx_rare[i].GetComponentsInChildren<ParticleSystem>();
                var num_of_fx = sub_fx.Length;
                var num_of_active_fx = 0;

                for(var fx_num = 0; fx_num < num_of_fx; fx_num++)
                {
                    if(sub_fx[fx_num].isPlaying)
                    {
                        num_of_active_fx++;
                    }
                }

                if(num_of_active_fx == 0)
                {
                    return m_pool_spawn_fx_rare[i];
                }
            }
        }

        var fx = (Instantiate(m_rare_spawn_fx_prefab) as GameObject).GetComponent<ParticleSystem>();
        fx.transform.parent = m_transform;

        m_pool_spawn_fx_rare.Add(fx);

        return fx;
    }

    private string get_save_key_base(MachineType type, int index)
    {
        // The index is padded to at least three digits, so index 7 gives the suffix
        // WorldObject[007]::. WorldObjectSaveData appends its field names after this base.
        return Machine.get_save_key_base(type) + "WorldObject[" + index.ToString("000") + "]::";
    }

    private string get_spawned_object_count_save_key(MachineType type)
    {
        return Machine.get_save_key_base(type) + "SpawnedWorldObjectCount";
    }

    /// <summary>
    /// Determines whether the loot object is queued for spawning.
    /// </summary>
    /// <param name="target">The loot reference to be searched for.</param>
    /// <returns>True if the object is queued, false if not.</returns>
    public bool is_loot_queued(LootBase target)
    {
        // Looks only at objects still waiting in the queue, comparing loot references with ==.
        foreach(var world_object in m_spawn_queue)
        {
            if(world_object.LootReference == target)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Determines whether a loot type is currently spawned in the world.
    /// </summary>
    /// <typeparam name="T">The loot type to check for.</typeparam>
    /// <param name="include_queue">Flag that determines whether to check items still within the spawn queue.</param>
    /// <returns>Returns true if the specified item is currently spawned. False if not.</returns>
    public bool is_spawned<T>(bool include_queue) where T : LootBase
    {
        // First, check if any spawned world objects are of the specified type.
        if(SpawnedObjects.Find(x => x.LootReference.GetType() == typeof(T)) != null)
        {
            // Types are compared exactly, so loot deriving from T does not match. Queued objects
            // created by spawn_world_object are already in SpawnedObjects, so this check finds
            // them whatever include_queue says.
            return true;
        }

        // Also check remaining items in the queue.
        return include_queue && Array.Find(m_spawn_queue.ToArray(), x => x.LootReference.GetType() == typeof(T)) != null;
    }

    /// <summary>
    /// Resolves the loot through the manager named in the save data. Invalid, or an ID the manager
    /// returns null for, yields null and the entry is dropped. Passing true to request_world_object
    /// always creates a fresh instance instead of taking one from the pool.
    /// </summary>
    private WorldObject load_object_save_data(string save_key_base, WorldObjectSaveData data)
    {
        LootBase loot_reference = null;

        if(data.Manager == WorldObjectSaveData.ManagerType.Prize)
        {
            loot_reference = PrizeManager.Instance.get_current_prize(data.ID);
        }
        else if(data.Manager == WorldObjectSaveData.ManagerType.Capsule)
        {
            loot_reference = CapsuleManager.Instance.get_current_capsule(data.ID);
        }

        if(loot_reference == null)
        {
            return null;
        }

        var world_object = request_world_object(loot_reference, true);
        if(world_object == null)
        {
            return null;
        }

        // Apply object save data.
        world_object.apply_data(data);
        world_object.transform.parent = m_transform;

        return world_object;
    }

    /// <summary>
    /// Reads the saved count and rebuilds entries 000 up to count minus one. Entries that cannot be
    /// resolved are skipped, so fewer objects than the saved count can come back. Loaded objects go
    /// straight into m_spawned_objects without passing through the queue or the spawn sequence.
    /// </summary>
    private void load_spawned_objects(MachineType machine_type)
    {
        string save_key_base = null;

        var spawned_object_count = SaveSystem.get_int(get_spawned_object_count_save_key(machine_type));

        for(var i = 0; i < spawned_object_count; i++)
        {
            save_key_base = get_save_key_base(machine_type, i);

            var data = WorldObjectSaveData.load_data(save_key_base);
            if(data != null)
            {
                var world_object = load_object_save_data(save_key_base, data);

                if(world_object != null)
                {
                    m_spawned_objects.Add(world_object);
                }
            }
        }
    }

    /// <summary>
    /// Loads spawned world objects for the specified machine type.
    /// </summary>
    /// <param name="machine_type">Machine type.</param>
    public void load_world_objects(MachineType machine_type)
    {
        // Only load if the factory is in the current machine type.
        if(machine_type == MachineManager.CurrentMachineType)
        {
            // Stop the spawn queue and clear the spawned objects.
            StopAllCoroutines();
            // StopAllCoroutines ends the queue loop before it can reset its own state, so the
            // count and the processing flag are reset here. If the flag stayed true, every later
            // process_spawn_queue_coroutine would skip its loop.
            m_spawn_queue_count = 0;
            m_spawn_queue_processing = false;
            m_spawn_queue.Clear();

            // Queued objects are also in SpawnedObjects, so this destroys them too.
            clear_all_world_objects();

            // Load objects from previous save.
            load_spawned_objects(machine_type);

            // Let listeners know we're done.
            if(WorldObjectFactory.on_objects_loaded_event != null)
            {
                WorldObjectFactory.on_objects_loaded_event();
            }
        }
    }

    private void on_machine_changed_listener(MachineType previous, MachineType current)
    {
        // The old machine is saved before the new one loads, so the save reads the old objects
        // before they are destroyed. load_world_objects acts only when current matches
        // MachineManager.CurrentMachineType.
        save_spawned_objects(previous);
        load_world_objects(current);
    }

    private void on_world_pause_listener()
    {
        // Includes objects still hidden in the spawn queue, since they are already in
        // SpawnedObjects.
        SpawnedObjects.ForEach(_ => _.rigidbody.Sleep());
    }

    public void on_world_setup()
    {
        // Relies on Awake having cached m_spawn_logic.
        m_spawn_logic.on_world_setup();

        MachineManager.on_machine_changed_event += on_machine_changed_listener;
        Main.on_world_pause_event += on_world_pause_listener;
        Main.on_world_unpause_event += on_world_unpause_listener;
    }

    private void on_world_unpause_listener()
    {
        SpawnedObjects.ForEach(_ => _.rigidbody.WakeUp());
    }

    /// <summary>
    /// Spawns remaining items in the queue.
    /// </summary>
    /// <param name="num_objects">Determines the number of items to remove from the queue.</param>
    private void process_spawn_queue(int? num_objects = null)
    {
        if(!num_objects.HasValue)
        {
            // Null means everything queued at the moment of the call.
            num_objects = m_spawn_queue.Count;
        }

        // Spawn objects for the world object count.
        StartCoroutine(process_spawn_queue_coroutine(num_objects.Value));
    }

    private bool m_spawn_queue_processing = false;
    private IEnumerator process_spawn_queue_coroutine(int num_objects)
    {
        // The count is added before the flag test, so a call made while a loop runs extends that
        // loop and then ends at once. For example, a loop started with 3 has dequeued one (count
        // 2) when a call with 2 arrives; the count becomes 4 and the first loop keeps going.
        m_spawn_queue_count += num_objects;
        if(!m_spawn_queue_processing)
        {
            m_spawn_queue_processing = true;
            while(m_spawn_queue_count > 0)
            {
                // A pause holds the queue without using up any of the count.
                while(Main.IsWorldPaused)
                {
                    yield return new WaitForEndOfFrame();
                }

                // Stops when the queue is empty even if the count is still positive, for example
                // when a wave queued fewer objects than it asked for.
                if(m_spawn_queue.Count == 0)
                {
                    break;
                }

                WorldObject world_object = m_spawn_queue.Dequeue();

                // A null entry costs neither a count nor the interval wait.
                if(world_object != null)
                {
                    m_spawn_queue_count--;
                    StartCoroutine(spawn_sequence_coroutine(world_object));
                    yield return new WaitForSeconds(m_spawn_wave_interval);
                }
            }

            // Reset here so the next call starts a fresh loop.
            m_spawn_queue_count = 0;
            m_spawn_queue_processing = false;
        }
    }

    /// <summary>
    /// Takes a pooled instance for the loot's resource ID when one exists and loading is false.
    /// Otherwise it instantiates the prefab, and it returns null if the prefab is missing or lacks
    /// a WorldObject.
    /// </summary>
    private WorldObject request_world_object(LootBase loot, bool loading = false)
    {
        WorldObject world_object = null;

        // If loading a saved object, don't use the pool.
        if(!loading)
        {
            List<WorldObject> pool_objects = null;
            if(!m_pool_objects.TryGetValue(loot.ResourceID.ID, out pool_objects))
            {
                pool_objects = new List<WorldObject>();
                m_pool_objects[loot.ResourceID.ID] = pool_objects;
            }

            if(pool_objects.Count > 0)
            {
                // Takes the oldest pooled instance. Its name stays that of the loot it was first
                // created for, because name is set only on new instances.
                world_object = pool_objects[0];
                pool_objects.RemoveAt(0);

                world_object.LootReference = loot;

                return world_object;
            }
        }

        var prefab = ResourceManager.load_prefab(loot.ResourceID);
        if(prefab == null)
        {
            return null;
        }

        world_object = (Instantiate(prefab) as GameObject).GetComponent<WorldObject>();
        if(world_object == null)
        {
            return null;
        }

        evaluate_shader(world_object);

        world_object.LootReference = loot;
        world_object.name = loot.UniqueID;

        return world_object;
    }

    /// <summary>
    /// Ignores null. The object leaves SpawnedObjects and is filed under its resource ID. Then it
    /// is reset: materials restored, velocity zeroed, hidden and moved to POOL_POSITION.
    /// </summary>
    public void return_to_pool(WorldObject world_object)
    {
        if(world_object != null)
        {
            SpawnedObjects.Remove(world_object);

            List<WorldObject> pool_spawned_objects = null;
            var loot_id = world_object.LootReference.ResourceID.ID;
            if(!m_pool_objects.TryGetValue(loot_id, out pool_spawned_objects))
            {
                pool_spawned_objects = new List<WorldObject>();
                m_pool_objects[loot_id] = pool_spawned_objects;
            }

            pool_spawned_objects.Add(world_object);

                        world_object.reset_materials();
            world_object.rigidbody.velocity = MathHelper.VECTOR3_ZERO;
            world_object.gameObject.SetActive(false);
            world_object.Position = POOL_POSITION;
        }
    }

    public void save()
    {
        // Saves only the current machine's objects.
        save_spawned_objects(MachineManager.CurrentMachineType);
    }

    /// <summary>
    /// Skips the lobby entirely. Only objects inside WORLD_OBJECT_BOUNDS are written, and counter
    /// advances only for those, so the indices stay dense.
    /// </summary>
    private void save_spawned_objects(MachineType type)
    {
        // Do not save the world objects for the lobby.
        if(type != MachineType.Lobby)
        {
            var counter = 0;
            var spawned_object_count = SpawnedObjects.Count;

            // For example, with five spawned objects of which one sits at y = 60, four are written
            // as 000 to 003 and the count saved is 4.
            for(var i = 0; i < spawned_object_count; i++)
            {
                WorldObject world_object = SpawnedObjects[i];

                if(world_object != null)
                {
                    // Only save world objects inside the specified bounds.
                    if(WORLD_OBJECT_BOUNDS.Contains(world_object.transform.position))
                    {
                        WorldObjectSaveData.save_data(get_save_key_base(type, counter), world_object.SaveData);
                        counter++;
                    }
                }
            }

            // Keys beyond counter left by an earlier, larger save are not removed.
            // load_spawned_objects reads only up to this count.
            SaveSystem.set_int(get_spawned_object_count_save_key(type), counter);
        }
    }

    /// <summary>
    /// Writes every entry at its own index and saves the array length as the count. It applies
    /// neither the lobby check nor the bounds filter.
    /// </summary>
    public void save_spawned_objects(MachineType type, WorldObjectSaveData[] world_object_data)
    {
        var spawned_object_count = world_object_data.Length;

        for(var i = 0; i < spawned_object_count; i++)
        {
            WorldObjectSaveData.save_data(get_save_key_base(type, i), world_object_data[i]);
        }

        SaveSystem.set_int(get_spawned_object_count_save_key(type), spawned_object_count);
    }

    public WorldObject spawn(LootBase loot, SpawnSource source = SpawnSource.Normal, bool process_queue = true, bool mark_to_save = false)
    {
        // With mark_to_save, every current-machine object is saved at once. The new object is
        // included at its spawn position even while it is still hidden in the queue.
        WorldObject world_object = spawn_world_object(loot, source, process_queue);
        if(world_object != null && mark_to_save) save();
        return world_object;
    }

    /// <summary>
    /// Spawns a random world object.
    /// </summary>
    /// <param name="source">The reason behind the spawning.</param>
    /// <param name="process_queue">Determines if the item is immediately spawned, or queued for spawning.</param>
    /// <typeparam name="T">The type of loot to spawn.</typeparam>
    /// <returns>Returns the LootBase reference of the spawned object.</returns>
    public LootBase spawn_random<T>(SpawnSource source, bool process_queue = true) where T : LootBase
    {
        // The requested loot is returned even when spawn_world_object creates no object for it.
        LootBase loot = m_spawn_logic.request_random_loot<T>();

        if(loot != null)
        {
            spawn_world_object(loot, source, process_queue);
        }

        return loot;
    }

    /// <summary>
    /// Spawns a random world object.
    /// </summary>
    /// <param name="source">The reason behind the spawning.</param>
    /// <param name="process_queue">Determines if the item is immediately spawned, or queued for spawning.</param>
    public void spawn_random(SpawnSource source, bool process_queue = true)
    {
        LootBase loot = m_spawn_logic.request_random_loot();

        if(loot != null)
        {
            spawn_world_object(loot, source, process_queue);
        }
    }

    /// <summary>
    /// Rare loot first plays the pooled particle effect and a sound at the object's position, then
    /// waits m_rare_spawn_fx_delay before activation. Other loot activates immediately. The spawned
    /// event fires after activation.
    /// </summary>
    private IEnumerator spawn_sequence_coroutine(WorldObject world_object)
    {
        TemporaryDragEffect shake_effect = null;

        if(MachineManager.CurrentMachine.is_rare(world_object.LootReference))
        {
            ParticleSystem fx = get_rare_spawn_fx();
            fx.transform.position = world_object.transform.position;
            fx.Play();
            SoundManager.Instance.play_sound(SoundType.RareItemSpawned);

            yield return new WaitForSeconds(m_rare_spawn_fx_delay);

            // The drag effect is added while the object is still inactive and is played only after
            // activation.
            shake_effect = world_object.gameObject.AddComponent<TemporaryDragEffect>();
        }

        world_object.gameObject.SetActive(true);

        if(shake_effect != null)
        {
            shake_effect.play(m_rare_spawn_effect_settings);
        }

        if(WorldObjectFactory.on_object_spawned_event != null)
        {
            WorldObjectFactory.on_object_spawned_event(world_object);
        }
    }

    /// <summary>
    /// Spawns a new wave of random world objects.
    /// </summary>
    public void spawn_wave()
    {
        // Population is measured only before the wave. With threshold 10 and population 9, a wave
        // of three prizes can still push it above the threshold.
        if(Statistics.NumLootAquired >= m_spawning_unlock_acquire_count &&
           get_population_value(SpawnedObjects) < m_population_spawn_threshold)
        {
            // With a minimum of 1 and a maximum of 3, the wave size is 1, 2 or 3.
            var num_spawn_wave = UnityEngine.Random.Range(m_spawn_wave_min, m_spawn_wave_max + 1);
            for(var i = 0; i < num_spawn_wave; i++)
            {
                spawn_random(SpawnSource.Normal, false);
            }

            // Asks the loop for exactly this wave's size. If some spawn_random calls found no
            // loot, the loop stops early once the queue empties.
            process_spawn_queue(num_spawn_wave);
        }
    }

    /// <summary>
    /// Returns null when no machine logic is active or the loot is null. Tutorial spawns use the
    /// fixed tutorial position and all others a random position in the spawn area. Rotation is
    /// zeroed and scale set to one.
    /// </summary>
    private WorldObject spawn_world_object(LootBase loot, SpawnSource source, bool process_queue)
    {
        // Don't spawn if the machine is not active, or the requested loot is null.
        if(MachineManager.CurrentLogic == null || loot == null)
        {
            return null;
        }

        WorldObject world_object = request_world_object(loot);
        if(world_object == null)
        {
            return null;
        }

        // Added to SpawnedObjects at once, so the object counts toward population, saving and
        // lookups while it is still hidden in the queue.
        SpawnedObjects.Add(world_object);

        world_object.Parent = m_transform;
        world_object.Position = source == SpawnSource.Tutorial ? MachineManager.CurrentLogic.SpawnArea.TutorialPosition : MachineManager.CurrentLogic.SpawnArea.get_random_spawn_position();
        world_object.transform.eulerAngles = MathHelper.VECTOR3_ZERO;
        world_object.transform.localScale = MathHelper.VECTOR3_ONE;
        // Stays hidden until spawn_sequence_coroutine activates it.
        world_object.gameObject.SetActive(false);

        world_object.SpawnSource = source;

        m_spawn_queue.Enqueue(world_object);

        if(process_queue)
        {
            // Processes the whole queue, not just this object.
            process_spawn_queue();
        }

        return world_object;
    }

    public int GrabsUntilCapsuleMysterReward
    {
        get { return m_spawn_logic.GrabsUntilCapsuleMysteryReward; }
    }

    /// <summary>
    /// Returns the live list, so a caller that changes it changes the factory's state.
    /// </summary>
    public List<WorldObject> SpawnedObjects
    {
        get { return m_spawned_objects; }
        private set { m_spawned_objects = value; }
    }
}
