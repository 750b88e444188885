/*
 * Callbacks for resuming, exiting and changing music, sound, sensitivity and left-hand aim
 * settings while paused.
 */
using UnityEngine;

public interface IPauseCallback {
    void OnContinue();
    void OnExit();
    void OnUpdateMusicState(bool isOn);
    void OnUpdateSoundState(bool isOn);
    void OnUpdateSensitivity(float val);
    void OnUpdateLeftHandAimState(bool isOn);
}
