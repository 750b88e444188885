/*
 * Holds the state of one world object and writes it to, or reads it from, SaveSystem. Each scalar
 * field goes under a key made by appending a suffix to a base key supplied by WorldObjectFactory.
 * Position and rotation use SaveSystem's own calls on the base key itself. save_data and load_data
 * must use the same suffixes and calls for a round trip to work.
 */
using System;
using UnityEngine;

[Serializable]
public class WorldObjectSaveData
{
    public enum ManagerType
    {
        /// <summary>
        /// The value Manager keeps in a default-constructed instance. WorldObjectFactory resolves
        /// no loot for it.
        /// </summary>
        Invalid = 0,
        Prize,
        Capsule,
    };

    public ManagerType Manager;
    public string ID;
    public Vector3 Position;
    /// <summary>
    /// Euler angles in degrees. They are saved as a Quaternion and read back through eulerAngles,
    /// so they return in the 0 to 360 range; for example, -90 comes back as 270.
    /// </summary>
    public Vector3 Rotation;
    public Vector3 Velocity;
    public int GrabsElapsed;

    public WorldObjectSaveData()
    {
        Position = MathHelper.VECTOR3_ZERO;
        Rotation = MathHelper.VECTOR3_ZERO;
        Velocity = MathHelper.VECTOR3_ZERO;
    }
    
    public WorldObjectSaveData(WorldObject obj)
    {
        Position = MathHelper.VECTOR3_ZERO;
        Rotation = MathHelper.VECTOR3_ZERO;
        Velocity = MathHelper.VECTOR3_ZERO;

        // Any loot that is not a LootPrize is recorded as Capsule.
        Manager = (obj.LootReference is LootPrize) ? ManagerType.Prize : ManagerType.Capsule;
        ID = obj.LootReference.UniqueID;

        var mt = obj.transform;

        Position = mt.position;
        Rotation = mt.rotation.eulerAngles;

        Velocity = obj.rigidbody.velocity;
        GrabsElapsed = obj.GrabsElapsed;
    }

    private static string get_grabs_elapsed_save_key(string save_key_base)
    {
        return save_key_base + "GrabsElapsed";
    }

    private static string get_velocity_save_key(string save_key_base)
    {
        return save_key_base + "Velocity";
    }

    private static string get_world_object_id_save_key(string save_key_base)
    {
        return save_key_base + "WorldObjectID";
    }

    private static string get_world_object_manager_save_key(string save_key_base)
    {
        return save_key_base + "WorldObjectManager";
    }

    /// <summary>
    /// Returns null only for a null or empty key. Otherwise it returns an instance filled from
    /// whatever SaveSystem reports for each key.
    /// </summary>
    public static WorldObjectSaveData load_data(string save_key_base)
    {
        if(string.IsNullOrEmpty(save_key_base))
        {
            return null;
        }

        var data = new WorldObjectSaveData();

        data.Manager = SaveSystem.get_enum<ManagerType>(get_world_object_manager_save_key(save_key_base));
        data.ID = SaveSystem.get_string(get_world_object_id_save_key(save_key_base));
        data.Position = SaveSystem.get_position(save_key_base);
        data.Rotation = SaveSystem.get_rotation(save_key_base).eulerAngles;
        data.Velocity = SaveSystem.get_vector3(get_velocity_save_key(save_key_base));
        data.GrabsElapsed = SaveSystem.get_int(get_grabs_elapsed_save_key(save_key_base));

        return data;
    }

    /// <summary>
    /// Does nothing for an empty key or null data. With a base ending in WorldObject[002]::, the
    /// velocity key ends in WorldObject[002]::Velocity.
    /// </summary>
    public static void save_data(string save_key_base, WorldObjectSaveData data)
    {
        if(!string.IsNullOrEmpty(save_key_base) && data != null)
        {
            SaveSystem.set_enum<ManagerType>(get_world_object_manager_save_key(save_key_base), data.Manager);
            SaveSystem.set_string(get_world_object_id_save_key(save_key_base), data.ID);
            SaveSystem.set_position(save_key_base, data.Position);
            SaveSystem.set_rotation(save_key_base, Quaternion.Euler(data.Rotation));
            SaveSystem.set_vector3(get_velocity_save_key(save_key_base), data.Velocity);
            SaveSystem.set_int(get_grabs_elapsed_save_key(save_key_base), data.GrabsElapsed);
        }
    }
}
