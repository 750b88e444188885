/*
 * Backs the pause panel that SnipUIManager creates. Start sets the music, sound and left-hand-aim
 * switchers from the saved configuration and saves. Each toggle writes its setting at once and
 * forwards the change through iPauseCallback. Closing or exiting calls saveState, which rewrites
 * all three settings from the switcher modes and saves again. iPauseCallback must be assigned
 * before any toggle or button fires; SnipUIManager does this right after it instantiates the
 * panel.
 */
using UnityEngine;

public class SnipUIPauseManager : MonoBehaviour
{
	public IPauseCallback iPauseCallback;
	public SnipUISwitcher musicSwitcher;
	public SnipUISwitcher soundSwitcher;
    public SnipUISwitcher leftAimSwitcher;

	/// <summary>
	/// The panel saves before resuming, so the game continues with stored settings, then destroys
	/// itself.
	/// </summary>
	public void OnClose ()
	{
		Screen.lockCursor = false;
		saveState();
		iPauseCallback.OnContinue();
		Destroy(gameObject);
	}

    /// <summary>
    /// The panel saves but is not destroyed, because the callback may refuse to exit, for example
    /// during tutorials.
    /// </summary>
    public void OnExit()
    {
		saveState();
        iPauseCallback.OnExit();
    }
    public void OnUpdateLeftHandAimState(bool isOn) 
    {
        // The switcher mode, not isOn, decides the setting: UP means on.
        if (leftAimSwitcher.mode == SnipUISwitcher.MODE.UP) 
        {
            GameZomSetting.GetInstance().playerConfiguration.isLeftHandAim = true;
        }
        else 
        {
            GameZomSetting.GetInstance().playerConfiguration.isLeftHandAim = false;
        }
        iPauseCallback.OnUpdateLeftHandAimState(isOn);
    }

	public void OnUpdateMusicState (bool isOn)
	{
		if (musicSwitcher.mode == SnipUISwitcher.MODE.UP)
		{
			GameZomSetting.GetInstance().playerConfiguration.isMusicOn = true;
		}
		else
		{
			GameZomSetting.GetInstance().playerConfiguration.isMusicOn = false;
		}
		iPauseCallback.OnUpdateMusicState(isOn);
	}

    public void OnUpdateSensitivity(float val)
    {
        iPauseCallback.OnUpdateSensitivity(val);
    }

    public void OnUpdateSoundState (bool isOn)
	{
		if (soundSwitcher.mode == SnipUISwitcher.MODE.UP)
		{
			GameZomSetting.GetInstance().playerConfiguration.isSoundOn = true;
		}
		else
		{
			GameZomSetting.GetInstance().playerConfiguration.isSoundOn = false;
		}
		iPauseCallback.OnUpdateSoundState(isOn);
	}
	
	/// <summary>
	/// Rewrites all three settings from the switchers, so a toggle missed by the per-switch
	/// handlers is still caught.
	/// </summary>
	private void saveState ()
	{
		if (musicSwitcher.mode == SnipUISwitcher.MODE.UP)
		{
			GameZomSetting.GetInstance().playerConfiguration.isMusicOn = true;
		}
		else
		{
			GameZomSetting.GetInstance().playerConfiguration.isMusicOn = false;
		}
		
		if (soundSwitcher.mode == SnipUISwitcher.MODE.UP)
		{
			GameZomSetting.GetInstance().playerConfiguration.isSoundOn = true;
		}
		else
		{
			GameZomSetting.GetInstance().playerConfiguration.isSoundOn = false;
		}

        if (leftAimSwitcher.mode == SnipUISwitcher.MODE.UP)
		{
			GameZomSetting.GetInstance().playerConfiguration.isLeftHandAim = true;
		}
		else
		{
			GameZomSetting.GetInstance().playerConfiguration.isLeftHandAim = false;
		}
		GameZomSetting.GetInstance().save();
	}

	private void Start ()
	{
		if (GameZomSetting.GetInstance().playerConfiguration.isMusicOn)
		{
			musicSwitcher.mode = SnipUISwitcher.MODE.UP;
		}
		else
		{
			musicSwitcher.mode = SnipUISwitcher.MODE.DOWN;
		}
		
		if (GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
		{
			soundSwitcher.mode = SnipUISwitcher.MODE.UP;
		}
		else
		{
			soundSwitcher.mode = SnipUISwitcher.MODE.DOWN;
		}

        if (GameZomSetting.GetInstance().playerConfiguration.isLeftHandAim)
		{
			leftAimSwitcher.mode = SnipUISwitcher.MODE.UP;
		}
		else
		{
			leftAimSwitcher.mode = SnipUISwitcher.MODE.DOWN;
		}

        Screen.lockCursor = false;
		GameZomSetting.GetInstance().save();
	}

	private void Update ()
	{
	}
}
