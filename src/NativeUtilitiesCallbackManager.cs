/*
 * Relays native version-check results to managed subscribers. The static events forward subscribe
 * and unsubscribe to private events on one lazily created component that lives on a GameObject
 * named after this type and survives scene loads. Nothing in the class calls the private handlers,
 * and each takes one string, matching callbacks delivered by method name to that named object.
 * Handlers that receive JSON parse it into a hashtable first, and each handler raises its event
 * only when someone is subscribed.
 */
using UnityEngine;
using System;

public class NativeUtilitiesCallbackManager : MonoBehaviour
{
    /// <summary>
    /// Any subscribe or unsubscribe goes through Instance, so it creates the GameObject and
    /// component if they do not exist yet.
    /// </summary>
    public static event Action<bool>            OnVersionCheckDidShowNativeDialog { add { Instance.on_version_check_did_show_native_dialog += value; } remove { Instance.on_version_check_did_show_native_dialog -= value; } }	
    public static event Action<string>          OnVersionCheckFailed { add { Instance.on_version_check_failed += value; } remove { Instance.on_version_check_failed -= value; } }	
	public static event Action<VersionDetails>  OnVersionCheckNewVersionAvailable { add { Instance.on_version_check_new_version_available += value; } remove { Instance.on_version_check_new_version_available -= value; } }
	public static event Action                  OnVersionCheckNoNewVersion { add { Instance.on_version_check_no_new_version += value; } remove { Instance.on_version_check_no_new_version -= value; } }	
	public static event Action<string>          OnVersionCheckUserAttemptedDownload { add { Instance.on_version_check_user_attempted_download += value; } remove { Instance.on_version_check_user_attempted_download -= value; } }	
    public static event Action<string>          OnVersionCheckUserIgnoredUpdate { add { Instance.on_version_check_user_ignored_update += value; } remove { Instance.on_version_check_user_ignored_update -= value; } }	
    public static event Action<string>          OnVersionCheckUserRequestedReminder { add { Instance.on_version_check_user_requested_reminder += value; } remove { Instance.on_version_check_user_requested_reminder -= value; } }	
	
	/// <summary>
	/// These backing events are null while nothing is subscribed, which is why every handler checks
	/// them for null before invoking.
	/// </summary>
	private event Action<bool>                  on_version_check_did_show_native_dialog;	
    private event Action<string>                on_version_check_failed;	
	private event Action<VersionDetails>        on_version_check_new_version_available;
	private event Action                        on_version_check_no_new_version;	
	private event Action<string>                on_version_check_user_attempted_download;
    private event Action<string>                on_version_check_user_ignored_update;	
    private event Action<string>                on_version_check_user_requested_reminder;	
	
	private static NativeUtilitiesCallbackManager s_instance = null;
    public static NativeUtilitiesCallbackManager Instance
    {
        get
        { 
            if(s_instance == null)
            {
                // With no namespace, the type name is "NativeUtilitiesCallbackManager", and the
                // object is found or created under that name.
                var object_name = typeof(NativeUtilitiesCallbackManager).ToString();
                // Reusing an object that already has this name keeps a single receiver for that
                // name instead of creating a duplicate.
                var game_object = GameObject.Find(object_name);
				if(game_object == null)
				{
                	game_object = new GameObject(object_name);
				}
				
                // Reuses a component already attached to the found object and only adds one when
                // it is absent.
                s_instance = game_object.GetComponent<NativeUtilitiesCallbackManager>();
                if(s_instance == null)
                {
                    s_instance = game_object.AddComponent<NativeUtilitiesCallbackManager>();
                }
                
                // Keeps the receiver and its subscriptions alive across scene loads.
                DontDestroyOnLoad(game_object);
            }
            
            return s_instance;
        }
    }
    
    /// <summary>
    /// Scans the parsed table for the "DidShow" key and stops at the first match; the event fires
    /// only when that value is a bool, and a null table or missing key raises nothing, not even the
    /// failure event.
    /// </summary>
    private void versionCheckDidShowNativeDialog(string json)
    {
        var table = json.hash_table_from_json();
        if(table != null)
        {
            foreach(System.Collections.DictionaryEntry pair in table)
            {
                var key = pair.Key as string;
                if(key == "DidShow")
                {
                    if((pair.Value is bool) && (on_version_check_did_show_native_dialog != null))
                    {
                        on_version_check_did_show_native_dialog((bool)pair.Value);
                    }
                    
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// The error text from the native side is passed on unchanged.
    /// </summary>
    private void versionCheckFailed(string error)
    {
        if(on_version_check_failed != null)
        {
            on_version_check_failed(error);
        }
    }
    
    /// <summary>
    /// Only "Version" and "ReleaseNotes" are read and other keys are ignored; a missing key leaves
    /// that field at its default, and a non-string value becomes null through the as cast.
    /// </summary>
    private void versionCheckNewVersionAvailable(string json)
    {     
        var table = json.hash_table_from_json();
        if(table != null)
        {
            var version_details = new VersionDetails();
            
            foreach(System.Collections.DictionaryEntry pair in table)
            {
                var key = pair.Key as string;
                if(key != null)
                {
                    switch(key)
                    {
                        case "Version":
                            version_details.Version = pair.Value as string;
                            break;
                        case "ReleaseNotes":
                            version_details.ReleaseNotes = pair.Value as string;
                            break;
                    }
                }
            }
            
            if(on_version_check_new_version_available != null)
            {
                on_version_check_new_version_available(version_details);
            }
        }
        else
        {
            // An unparseable payload is reported through the failure event, so subscribers to that
            // event also see parse errors.
            var error = "Failed to parse JSON for version details!";
            versionCheckFailed(error);
        }
    }
    
	/// <summary>
	/// The argument carries no data and is dropped.
	/// </summary>
	private void versionCheckNoNewVersion(string unused)
    {
        if(on_version_check_no_new_version != null)
        {
            on_version_check_no_new_version();
        }
    }
	
    /// <summary>
    /// The version string is forwarded as received, with no parsing.
    /// </summary>
    private void versionCheckUserAttemptedDownload(string version)
	{
        if(on_version_check_user_attempted_download != null)
        {
            on_version_check_user_attempted_download(version);
        }
	}
	
	private void versionCheckUserIgnoredUpdate(string version)
	{
        if(on_version_check_user_ignored_update != null)
        {
            on_version_check_user_ignored_update(version);
        }
	}
	
	private void versionCheckUserRequestedReminder(string version)
	{
        if(on_version_check_user_requested_reminder != null)
        {
            on_version_check_user_requested_reminder(version);
        }
	}
}
