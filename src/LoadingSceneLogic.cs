/*
 * Drives the loading screen: it rotates hint text on a timer, loads the game scene once per
 * process and times Leanplum startup for metrics. Start, or a key press in the editor, calls init,
 * and the static LoadingSceneShown flag limits init to one run across all instances. The download
 * listener sets the flag that the Leanplum timeout coroutine checks. Either a finished download or
 * the timeout requests scene activation, and reported durations are measured from the static
 * LeanplumTimeStart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingSceneLogic : MonoBehaviour
{
	private const float PLUGIN_ARBITRARY_PROGRESS = 0.3f;

	[SerializeField] private string m_scene_name;
	[SerializeField] private UILabel m_label_hints;
	[SerializeField] private float m_change_delay;
	[SerializeField] private int m_advertiser_id_timeout;
	[SerializeField] private int m_leanplum_download_timeout;
	[SerializeField] private int m_leanplum_start_timeout;
	[SerializeField] private bool m_editor_leanplum_disabled;
	[SerializeField] private bool m_editor_wait_for_key;

	public static float LeanplumTimeStart{ get; private set; }
	public static bool LoadingSceneShown{ get; private set; }

	private AsyncOperation m_async;
	private float m_time_until_string_change;
	private bool m_var_downloads_finished;


	void activate_scene()
	{
		// Acts only once an async load is stored in m_async; until then, activation requests are
		// ignored.
		if( m_async != null )
		{
			m_async.allowSceneActivation = true;
		}	
	}

	IEnumerator advertiser_id_timeout_coroutine()
	{
		yield return new WaitForSeconds( m_advertiser_id_timeout );
	}

	void change_text()
	{
		m_label_hints.text = StringDefinitions.get_loading_screen_string();
		// Restarts the countdown that Update decrements. Because the countdown starts at zero,
		// Update also swaps the hint on its first frame.
		m_time_until_string_change = m_change_delay;
	}

	void init()
	{
		if( !LoadingSceneShown )
		{
			LoadingSceneShown = true;
			change_text();

			// English players get the Main(EN) scene; every other language gets the scene named in
			// the inspector.
			if (LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN)
			{
				Application.LoadLevel ("Main(EN)");
			}
			else
			{
				Application.LoadLevel (m_scene_name);
			}

			StartCoroutine( advertiser_id_timeout_coroutine() );
		}
	}

	void init_leanplum(string id)
	{
		LeanplumTimeStart = Time.realtimeSinceStartup;
		StartCoroutine( leanplum_timeout_coroutine() );
	}

	IEnumerator leanplum_timeout_coroutine()
	{
		// Waits for the longer of the two limits; for example, a start limit of 5 and a download
		// limit of 10 gives 10 seconds.
		float time_out = Mathf.Max( m_leanplum_start_timeout, m_leanplum_download_timeout );
		
		yield return new WaitForSeconds( time_out );
		
		// If downloads have not finished by then, the timeout is recorded and the scene is
		// activated anyway, so loading does not wait forever.
		if( !m_var_downloads_finished )
		{
			track_leanplum_metrics( "TimeOut" );
			activate_scene();
		}
	}

	void on_advertiser_id_obtained_listener( string id )
	{
		if( Application.isEditor && m_editor_leanplum_disabled )
		{
			activate_scene();
		}
		else
		{
			init_leanplum( id );
		}
	}

	void on_downloads_finished_listener()
	{
		m_var_downloads_finished = true;

		activate_scene();
	}

	static void on_static_downloads_finished_listener()
	{
		track_leanplum_metrics( "DownloadTime" );
	}

	void OnDestroy()
	{
	}

	// Use this for initialization
	void Start () 
	{
		// In the editor with m_editor_wait_for_key set, init is deferred until Update sees a key
		// press.
		if ( !Application.isEditor || !m_editor_wait_for_key )
		{
			GameHelper.wait_to_call( this, init );
		}
	}

	static void track_leanplum_metrics( string key )
	{
		// Seconds since init_leanplum set LeanplumTimeStart, sent as a string under the given key.
		string duration = (Time.realtimeSinceStartup - LeanplumTimeStart).ToString();
		GameMetrics.track_event( new MetricEventData( "Leanplum", "Plugins", new Dictionary<string, string>{ {key, duration} } ) );
	}

	// Update is called once per frame
	void Update () 
	{
		// Repeated key presses are harmless, because init returns early once LoadingSceneShown is
		// set.
		if( Application.isEditor && Input.anyKeyDown )
		{
			init();
		}

		m_time_until_string_change -= Time.deltaTime;

		if( m_time_until_string_change <= 0.0f )
		{
			change_text();
		}
	}
}
