/*
 * Gives each animated object the exact clip name strings it plays, with one virtual getter per
 * action. The base class returns string.Empty for every action. Each subclass overrides only the
 * actions it has and returns the full string, bracketed prefix included. Because every getter is
 * virtual, code that holds an ObjectAnimName gets the right object's name through the same call.
 */
using UnityEngine;

// Names the animation clips of one animated object (a weapon or the camera); a name this object lacks is empty.
public class ObjectAnimName
{
    /// <summary>
    /// Every getter in the base class returns string.Empty. So an action a subclass does not
    /// override comes back empty. For example, none of the weapon classes override GetReloadSingle
    /// through GetDie.
    /// </summary>
    public virtual string GetEmpty() { return string.Empty; }
    public virtual string GetRifleSprinting() { return string.Empty; }
    public virtual string GetPistolSprinting() { return string.Empty; }
    public virtual string GetFire() { return string.Empty; }
    public virtual string GetReLoad() { return string.Empty; }
    public virtual string GetReady() { return string.Empty; }
    public virtual string GetMeleeSwingLeft() { return string.Empty; }
    public virtual string GetMeleeSwingRight() { return string.Empty; }
    public virtual string GetSONE() { return string.Empty; }
    public virtual string GetSTWO() { return string.Empty; }
    public virtual string GetReloadSingle() { return string.Empty; }
    public virtual string GetSwitch() { return string.Empty; }
    public virtual string GetReloadMPFive() { return string.Empty; }
    public virtual string GetLand() { return string.Empty; }
    public virtual string GetReloadPistol() { return string.Empty; }
    public virtual string GetReloadAKFourSev() { return string.Empty; }
    public virtual string GetBoom() { return string.Empty; }
    public virtual string GetDie() { return string.Empty; }
}

/// <summary>
/// Has only sprint, fire, reload and ready clips. Its overrides that return string.Empty, including
/// GetEmpty, behave exactly like the base methods they replace.
/// </summary>
public class AKAnimName : ObjectAnimName
{
    public override string GetEmpty()
    {
        return string.Empty;
    }

    public override string GetRifleSprinting()
    {
        // All seven weapon classes return this same RifleSprinting string. The five that have a
        // pistol sprint also share one PistolSprinting string.
        return "[000218]RifleSprinting";
    }

    public override string GetPistolSprinting()
    {
        return string.Empty;
    }

    public override string GetFire()
    {
        return "[000235]Fire";
    }

    public override string GetReLoad()
    {
        return "[000251]Reload";
    }

    public override string GetReady()
    {
        return "[000261]Ready";
    }

    public override string GetMeleeSwingLeft()
    {
        return string.Empty;
    }

    public override string GetMeleeSwingRight()
    {
        return string.Empty;
    }

    public override string GetSONE()
    {
        return string.Empty;
    }

    public override string GetSTWO()
    {
        return string.Empty;
    }
}

/// <summary>
/// Fills every weapon action except the two melee swings and GetSONE and GetSTWO.
/// </summary>
public class BoltAnimName : ObjectAnimName
{
    public override string GetEmpty()
    {
        // The four Take 001 names, in Bolt, Dao, ElecSaw and MFour, differ only in their bracketed
        // prefix, so one string cannot stand in for another.
        return "[000232]Take 001";
    }

    public override string GetRifleSprinting()
    {
        return "[000218]RifleSprinting";
    }

    public override string GetPistolSprinting()
    {
        return "[000217]PistolSprinting";
    }

    public override string GetFire()
    {
        return "[000246]Fire";
    }

    public override string GetReLoad()
    {
        return "[000261]Reload";
    }

    public override string GetReady()
    {
        return "[000266]Ready";
    }

    public override string GetMeleeSwingLeft()
    {
        return string.Empty;
    }

    public override string GetMeleeSwingRight()
    {
        return string.Empty;
    }

    public override string GetSONE()
    {
        return string.Empty;
    }

    public override string GetSTWO()
    {
        return string.Empty;
    }
}

/// <summary>
/// Overrides the two melee swings and the eight actions from GetReloadSingle to GetDie. Every other
/// action, such as GetFire or GetRifleSprinting, falls through to the base and comes back empty.
/// </summary>
public class CameraAnimName : ObjectAnimName
{
    public override string GetMeleeSwingLeft()
    {
        return "[000210]CameraMeleeSwingLeft";
    }

    public override string GetMeleeSwingRight()
    {
        return "[000211]CameraMeleeSwingRight";
    }

    public override string GetReloadSingle()
    {
        return "[000215]CameraReloadSingle";
    }

    public override string GetSwitch()
    {
        return "[000216]CameraSwitch";
    }

    public override string GetReloadMPFive()
    {
        return "[000213]CameraReloadMP5";
    }

    public override string GetLand()
    {
        return "[000209]CameraLand";
    }
    public override string GetReloadPistol()
    {
        return "[000214]CameraReloadPistol";
    }
    public override string GetReloadAKFourSev()
    {
        return "[000212]CameraReloadAK47";
    }

    public override string GetBoom()
    {
        return "[000220]cameraBoomAnimation";
    }

    public override string GetDie()
    {
        return "[000222]dieAnime2";
    }
}

/// <summary>
/// Has the same actions as BoltAnimName plus both melee swings. Only GetSONE and GetSTWO are empty.
/// </summary>
public class DaoAnimName : ObjectAnimName
{
    public override string GetEmpty()
    {
        return "[000236]Take 001";
    }

    public override string GetRifleSprinting()
    {
        return "[000218]RifleSprinting";
    }

    public override string GetPistolSprinting()
    {
        return "[000217]PistolSprinting";
    }

    public override string GetFire()
    {
        return "[000277]Fire";
    }

    public override string GetReLoad()
    {
        return "[000267]Reload";
    }

    public override string GetReady()
    {
        return "[000252]Ready";
    }

    public override string GetMeleeSwingLeft()
    {
        return "[000280]MeleeSwingLeft";
    }

    public override string GetMeleeSwingRight()
    {
        return "[000282]MeleeSwingRight";
    }

    public override string GetSONE()
    {
        return string.Empty;
    }

    public override string GetSTWO()
    {
        return string.Empty;
    }
}

/// <summary>
/// The only class here whose ten overrides all return a name.
/// </summary>
public class ElecSawAnimName : ObjectAnimName
{
    public override string GetEmpty()
    {
        return "[000225]Take 001";
    }

    public override string GetRifleSprinting()
    {
        return "[000218]RifleSprinting";
    }

    public override string GetPistolSprinting()
    {
        return "[000217]PistolSprinting";
    }

    public override string GetFire()
    {
        return "[000239]Fire";
    }

    public override string GetReLoad()
    {
        return "[000269]Reload";
    }

    public override string GetReady()
    {
        return "[000255]Ready";
    }

    public override string GetMeleeSwingLeft()
    {
        return "[000278]MeleeSwingLeft";
    }

    public override string GetMeleeSwingRight()
    {
        return "[000281]MeleeSwingRight";
    }

    /// <summary>
    /// No other class here returns a name for GetSONE or GetSTWO.
    /// </summary>
    public override string GetSONE()
    {
        return "[000283]s1";
    }

    public override string GetSTWO()
    {
        return "[000284]s2";
    }
}

/// <summary>
/// Same actions as DaoAnimName except that GetEmpty is empty.
/// </summary>
public class KatanaAnimName : ObjectAnimName
{
    public override string GetEmpty()
    {
        return string.Empty;
    }

    public override string GetRifleSprinting()
    {
        return "[000218]RifleSprinting";
    }

    public override string GetPistolSprinting()
    {
        return "[000217]PistolSprinting";
    }

    public override string GetFire()
    {
        return "[000257]Fire";
    }

    public override string GetReLoad()
    {
        return "[000241]Reload";
    }

    public override string GetReady()
    {
        return "[000227]Ready";
    }

    public override string GetMeleeSwingLeft()
    {
        return "[000271]MeleeSwingLeft";
    }

    public override string GetMeleeSwingRight()
    {
        return "[000279]MeleeSwingRight";
    }

    public override string GetSONE()
    {
        return string.Empty;
    }

    public override string GetSTWO()
    {
        return string.Empty;
    }
}

/// <summary>
/// Same actions as AKAnimName plus a GetEmpty clip. It has no pistol sprint and no melee swings.
/// </summary>
public class MFourAnimName : ObjectAnimName
{
    public override string GetEmpty()
    {
        return "[000233]Take 001";
    }

    public override string GetRifleSprinting()
    {
        return "[000218]RifleSprinting";
    }

    public override string GetPistolSprinting()
    {
        return string.Empty;
    }

    public override string GetFire()
    {
        return "[000248]Fire";
    }

    public override string GetReLoad()
    {
        return "[000263]Reload";
    }

    public override string GetReady()
    {
        return "[000274]Ready";
    }

    public override string GetMeleeSwingLeft()
    {
        return string.Empty;
    }

    public override string GetMeleeSwingRight()
    {
        return string.Empty;
    }

    public override string GetSONE()
    {
        return string.Empty;
    }

    public override string GetSTWO()
    {
        return string.Empty;
    }
}

/// <summary>
/// Has sprints, fire and reload only. Both GetEmpty and GetReady return empty.
/// </summary>
public class MGLAnimName : ObjectAnimName
{
    public override string GetEmpty()
    {
        return string.Empty;
    }

    public override string GetRifleSprinting()
    {
        return "[000218]RifleSprinting";
    }

    public override string GetPistolSprinting()
    {
        return "[000217]PistolSprinting";
    }

    public override string GetFire()
    {
        return "[000247]Fire";
    }

    public override string GetReLoad()
    {
        return "[000262]Reload";
    }

    public override string GetReady()
    {
        return string.Empty;
    }

    public override string GetMeleeSwingLeft()
    {
        return string.Empty;
    }

    public override string GetMeleeSwingRight()
    {
        return string.Empty;
    }

    public override string GetSONE()
    {
        return string.Empty;
    }

    public override string GetSTWO()
    {
        return string.Empty;
    }
}
