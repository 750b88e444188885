/*
 * Serializable data for a scripted scene. A story holds the zombie's starting target, the player's
 * start and look-at positions, and an ordered list of states. Each state has lines shown before
 * and after a mission, plus a time value.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SFSMState
{
    /// <summary>
    ///任务前描述 
    /// </summary>
    public List<string> missionFrontWords;
    /// <summary>
    /// 任务后描述 
    /// </summary>
    public List<string> missionAfterWords;

    public double deltaTime;
}

public class SFSMStory
{

    /// <summary>
    /// 小尸初始在剧情中
    /// </summary>
    public ZombieTarget zombieTarget;

    public Vector3 initPlayerPosition;
    public Vector3 initLookAtTargetPosition;

    public List<SFSMState> stateList;

    public enum ZombieTarget
    {
        Player,
        Npc,
    }

    /// <summary>
    /// Starts with an empty state list so states can be added straight away.
    /// </summary>
    public SFSMStory()
    {
        stateList = new List<SFSMState>();
    }

    public SFSMStory(string content)
    {

    }

    public string GetContent()
    {
        return null;
    }

}
