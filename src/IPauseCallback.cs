using UnityEngine;

public interface IPauseCallback {
    void OnContinue();
    void OnExit();
    void OnUpdateMusicState(bool flag);
    void OnUpdateSoundState(bool flag);
    void OnUpdateSensitivity(float v);
    void OnUpdateLeftHandAimState(bool flag);
}
