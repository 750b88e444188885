using System;
using System.Collections.Generic;

// For safe keeping of int values in the save system.
// Each encoded int maintains a unique set of byte arrays.
// Each array, (a slot), hides a random int value using base64.
// An item in the lookup dictionary, (as a base64 string), stores the slot and the index used to find the int value.
// Upon every get or set on the int value, the int is popped out of its slot and a new, random slot is used to re-generate the lookup value.
public class EncodedInt
{
    private const int ENCODED_STRING_LENGTH = 32;
    private const string LOOKUP_SAVE_KEY = "EncodedIntLookup::";
    private const int MAX_INDEX = 16;
    private const int MAX_SLOTS = 16;
    private const int MIN_SLOTS = 8;
    private const string SLOT_COUNT_SAVE_KEY = "EncodedIntSlotCount::";
    private const string VALUE_SAVE_KEY = "EncodedIntValue::";

    private string m_lookup_key = string.Empty;

    private static Dictionary<EncodedInt, string[]> s_encoded_values = new Dictionary<EncodedInt, string[]>();
    private static Dictionary<EncodedInt, int> s_slot_counts = new Dictionary<EncodedInt, int>();

    private void generate_next_slot_and_index(out int slot, out int index)
    {
        index = UnityEngine.Random.Range(0, MAX_INDEX);
        slot = UnityEngine.Random.Range(0, s_slot_counts[this]);

        List<byte> new_lookup_bytes = new List<byte>();
        new_lookup_bytes.AddRange(System.BitConverter.GetBytes(slot));
        new_lookup_bytes.Add((byte)index);

        m_lookup_key = System.Convert.ToBase64String(new_lookup_bytes.ToArray());
    }

    // This will load the encoded value and set it to the passed in default if it does not exist.
    public virtual void load(string save_key_id, int default_value)
    {
        // This is a new save or the value does not exist. 
        if (!SaveSystem.has_key(LOOKUP_SAVE_KEY + save_key_id))
        {
            s_slot_counts[this] = UnityEngine.Random.Range(8, 16);
            s_encoded_values[this] = new string[s_slot_counts[this]];

            int slot = 0;
            int index = 0;

            generate_next_slot_and_index(out slot, out index);
            populate_encoding_table();

            Value = default_value;
        }
        else
        {
            // Load existing encoded values here.
            m_lookup_key = SaveSystem.get_string(LOOKUP_SAVE_KEY + save_key_id);
            s_slot_counts[this] = SaveSystem.get_int(SLOT_COUNT_SAVE_KEY + save_key_id);
            s_encoded_values[this] = new string[s_slot_counts[this]];

            for (int i = 0; i < s_slot_counts[this]; i++)
            {
                s_encoded_values[this][i] = SaveSystem.get_string(VALUE_SAVE_KEY + save_key_id + i);
            }
        }
    }

    private void populate_encoding_table()
    {
        System.Random random = new System.Random();
        byte[] buffer = new byte[ENCODED_STRING_LENGTH];

        for (int i = 0; i < s_slot_counts[this]; i++)
        {
            random.NextBytes(buffer);
            s_encoded_values[this][i] = System.Convert.ToBase64String(buffer);
        }
    }

    // Save the encoded int tables and lookup to the save system.
    public virtual void save(string save_key_id)
    {
        SaveSystem.set_string(LOOKUP_SAVE_KEY + save_key_id, m_lookup_key);
        SaveSystem.set_int(SLOT_COUNT_SAVE_KEY + save_key_id, s_slot_counts[this]);

        for (int i = 0; i < s_slot_counts[this]; i++)
        {
            SaveSystem.set_string(VALUE_SAVE_KEY + save_key_id + i, s_encoded_values[this][i]);
        }
    }

    public int Value
    {
        get
        {
            if (string.IsNullOrEmpty(m_lookup_key))
            {
                return 0;
            }

            // Grab the slot and index from the lookup table and extract the int.
            byte[] lookup_bytes = Convert.FromBase64String(m_lookup_key);
            int slot = BitConverter.ToInt32(lookup_bytes, 0);
            int index = lookup_bytes[4];
            byte[] value_bytes = new byte[4];

            byte[] value_slot_bytes = Convert.FromBase64String(s_encoded_values[this][slot]);
            System.Buffer.BlockCopy(value_slot_bytes, index, value_bytes, 0, 4);

            // Reset the lookup and clear the spot where this int was located.
            int return_value = BitConverter.ToInt32(value_bytes, 0);
            generate_next_slot_and_index(out slot, out index);

            System.Buffer.BlockCopy(value_bytes, 0, value_slot_bytes, index, 4);

            s_encoded_values[this][slot] = Convert.ToBase64String(value_slot_bytes);

            return return_value;
        }
        set
        {
            if (!string.IsNullOrEmpty(m_lookup_key))
            {
                // Generate a new slot and index segment here, also reset the lookup table.
                int slot = 0;
                int index = 0;

                generate_next_slot_and_index(out slot, out index);

                // Store the int here.
                byte[] int_bytes = BitConverter.GetBytes(value);
                byte[] value_bytes = Convert.FromBase64String(s_encoded_values[this][slot]);
                System.Buffer.BlockCopy(int_bytes, 0, value_bytes, index, 4);

                s_encoded_values[this][slot] = Convert.ToBase64String(value_bytes);
            }
        }
    }
}
