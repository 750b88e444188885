/*
 * Drives Google Play Games sign-in and sign-out from a single button and keeps its label showing
 * the login or logout text to match authentication state. The label is re-evaluated on enable,
 * after sign-out, after authentication and on network changes. Clicks set an interim label that
 * the next event-driven refresh replaces.
 */
using UnityEngine;

/// <summary>
/// A widget that represents Google Play Games login/logout.
/// </summary>
public class WidgetGooglePlayGames : MonoBehaviour
{
    [SerializeField] UILabel m_label = null;

    //
    // Methods
    //
    void Awake()
    {
        // These are static events, so each subscription is removed in OnDestroy.
        GooglePlayGamesProxy.on_social_authenticated_event += on_social_authenticated_listener;
        GooglePlayGamesProxy.on_sign_out_event += on_sign_out_listener;
        NetworkStateManager.OnConnectedEvent += on_network_connected_listener;
    }

    /// <summary>
    /// Callback for all UI button clicks. Call from C# or in the UI inspector.
    /// </summary>
    public void on_click()
    {
        // Offline clicks show an error and also turn off automatic authentication.
        if(!NetworkStateManager.isConnected)
        {
            MonoBehaviourSingleton<PopupManager>.Instance.get<PopupGenericMessage>().show("Error", "Internet Connection Required");
            GooglePlayGamesProxy.Instance.AutomaticAuthentication = false;
        }
        else if(GooglePlayGamesProxy.Instance.IsAuthenticated)
        {
            // The login text is shown at once; the sign-out event's refresh then confirms it.
            m_label.text = StringDefinitions.LABEL_GOOGLE_LOGIN;
            GooglePlayGamesProxy.Instance.sign_out();
        }
        else
        {
            // The connecting text stays until the authentication event's refresh replaces it with
            // logout on success or login on failure.
            m_label.text = StringDefinitions.LABEL_CONNECTING;
            GooglePlayGamesProxy.Instance.sign_in();
        }
    }

    void on_network_connected_listener(bool connected)
    {
        refresh();
    }

    void on_sign_out_listener()
    {
        refresh();
    }

    void on_social_authenticated_listener(bool success)
    {
        refresh();
    }

    void OnEnable()
    {
        refresh();
    }

    void OnDestroy()
    {
        GooglePlayGamesProxy.on_social_authenticated_event -= on_social_authenticated_listener;
        GooglePlayGamesProxy.on_sign_out_event -= on_sign_out_listener;
        NetworkStateManager.OnConnectedEvent -= on_network_connected_listener;
    }

    /// <summary>
    /// Refresh this instance.
    /// </summary>
    void refresh()
    {
        m_label.text = GooglePlayGamesProxy.Instance.IsAuthenticated ? StringDefinitions.LABEL_GOOGLE_LOGOUT : StringDefinitions.LABEL_GOOGLE_LOGIN;
    }
}
