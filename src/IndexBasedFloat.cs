using System.Collections.Generic;
using UnityEngine;

//! Represents a discrete set of floats keyed by an integer index
//! Values are defined either by setting explicitly or through multiplying the previous index value

public class IndexBasedFloat : MonoBehaviour
{
    // Backing Fields
    
    private Dictionary<int, float> m_table;
    
    // Serialized Fields

    [UnityEngine.SerializeField]
    private List<DefinitionManual> m_manual_definitions;
    [UnityEngine.SerializeField]
    private List<DefinitionMultiplier> m_multiplier_definitions;
    
    [System.Serializable]
    private class DefinitionManual
    {
        [UnityEngine.SerializeField]
        private int m_index = 0;
        [UnityEngine.SerializeField]
        private float m_value = 0.0f;
        
        public int Index
        {
            get
            {
                return m_index;
            }
        }
        public float Value
        {
            get
            {
                return m_value;
            }
        }
    }
    
    [System.Serializable]
    private class DefinitionMultiplier
    {
        [UnityEngine.SerializeField]
        private int m_start = 0;
        [UnityEngine.SerializeField]
        private int m_end = 0;
        [UnityEngine.SerializeField]
        private float m_multiplier = 0.0f;
        
        public int End
        {
            get
            {
                return m_end;
            }
        }
        public float Multiplier
        {
            get
            {
                return m_multiplier;
            }
        }
        public int Start
        {
            get
            {
                return m_start;
            }
        }
    }
    
    // Functions
    
    private void Awake()
    {
        setup();
    }

    //! Obtain the float corresponding to the given key index
    //! @param index index of the float to get

    public float get_value(int index)
    {
        float value = 0.0f;
        
        m_table.TryGetValue(index, out value);
        
        return value;
    }

    //! Calculate float values for each index defined by the definitions
    
    public void setup()
    {
        // Sort the multiplier definitions by the starting index
        m_multiplier_definitions.Sort
        (
            delegate(DefinitionMultiplier x, DefinitionMultiplier y)
            {
                return x.Start.CompareTo(y.Start);
            }
        );
        
        // Create a map to store the index-to-value table
        m_table = new Dictionary<int, float>();
        
        // Load manual definitions first as an absolute
        foreach (DefinitionManual manual_definition in m_manual_definitions)
        {
            if (!m_table.ContainsKey(manual_definition.Index))
            {
                m_table[manual_definition.Index] = manual_definition.Value;
            }
        }
        
        // Load multiplier definitions on top of the existing indexes
        foreach (DefinitionMultiplier multiplier_definition in m_multiplier_definitions)
        {
            for (int i = multiplier_definition.Start; i <= multiplier_definition.End; ++i)
            {
                if (!m_table.ContainsKey(i))
                {
                    float value = 0.0f;

                    if (m_table.TryGetValue(i - 1, out value))
                    {
                        // Value is the previous key index's value multiplied by the multiplier
                        m_table[i] = value * multiplier_definition.Multiplier;
                    }
                }
            }
        }
    }
}
