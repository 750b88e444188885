/*
 * Serializable record of one app ID that holds either a single string or a list of strings, chosen
 * by its type. NAME_TO_DATATYPE maps display names in either letter case to a type. The getters
 * return data only for the current type, while the setters store it unchecked.
 * change_type_and_clear_data switches the type and empties both fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class AppID {
    public static readonly Dictionary<string, DataTypes> NAME_TO_DATATYPE =
     new Dictionary<string, DataTypes>
    {
        { "String", DataTypes.StringType }, { "string", DataTypes.StringType },

        { "String List", DataTypes.StringListType }, { "string list", DataTypes.StringListType }
    };


    public enum DataTypes
    {
        StringType,
        StringListType,

        /// <summary>
        /// Also the default type of a new AppID, for which both StringID and StringListID return
        /// null.
        /// </summary>
        MaxTypes
    }


    [SerializeField]
    string m_name = string.Empty;

    [SerializeField]
    DataTypes m_type = DataTypes.MaxTypes;

    [SerializeField]
    string m_id_string = string.Empty;

    [SerializeField]
    List<string> m_id_string_list;


    public AppID() { }


    public AppID( DataTypes type, string name ) {
        m_type = type;
        m_name = name;
    }


    #region Properties

    public string Name {
        get {
            return ( m_name );
        }

        set {
            m_name = value;
        }
    }


    public DataTypes Type {
        get {
            return ( m_type );
        }
    }


    public string StringID {
        get {
            // Data stored for the other type stays in its field but reads as null here.
            if ( m_type != DataTypes.StringType ) {
                return ( null );
            }

            return ( m_id_string );
        }

        set {
            m_id_string = value;
        }
    }


    public List<string> StringListID {
        get {
            if ( m_type != DataTypes.StringListType ) {
                return ( null );
            }

            return ( m_id_string_list );
        }

        set {
            m_id_string_list = value;
        }
    }

    #endregion

    /// <summary>
    /// Afterwards StringID reads as empty for StringType, and StringListID reads as null for
    /// StringListType until a value is set.
    /// </summary>
    public void change_type_and_clear_data( DataTypes new_type ) {
        m_type = new_type;

        clear_all_data();
    }


    void clear_all_data() {
        StringID = string.Empty;

        StringListID = null;
    }
}
