/// <summary>
/// Music playback states: stopped, playing, paused, fades and ducking stages; Stopped is the zero
/// default.
/// </summary>
public enum MusicState : int
{
    Stopped = 0,
    Playing,
    Paused,
    FadingIn,
    FadingOut,
    Ducking,
    Ducked,
    Lifting
};
