/*
 * A mission pairs an objective, a reward and assistance data. It is either built fresh, which
 * raises the new-mission event, or restored from save keys. Setup subscribes to the objective's
 * completion when it is not yet done. Completion then raises a static event, which unsubscribes so
 * it fires only once per subscription.
 */
using System;
using UnityEngine;

public class Mission
{
    /// <summary>
    /// These are public static delegate fields rather than events, so any code can assign or invoke
    /// them.
    /// </summary>
    public static Action<Mission, bool> on_mission_complete_event;
    public static Action<Mission> on_mission_rewards_consumed_event;
    public static Action<Mission> on_new_mission_started_event;

    public MissionAssistance Assistance { get; protected set; }

    public string IconName
    {
        get
        {
            return string.Empty;
        }
    }

    public ObjectiveBase Objective { get; protected set; }
    public RewardBase Reward { get; protected set; }

    public string UniqueGeneratorID { get; private set; }

    /// <summary>
    /// Restoring from a save raises no new-mission event. Setup then runs on the loaded objective.
    /// </summary>
    public Mission(string save_key)
    {
        this.load(save_key);
        this.on_setup();
    }

    public Mission(ObjectiveBase objective, RewardBase reward, string mission_generator_id, MissionAssistance mission_assistance)
    {
        this.Objective = objective;
        this.Reward = reward;
        this.UniqueGeneratorID = mission_generator_id;
        this.Assistance = mission_assistance;
        this.on_setup();

        if (Mission.on_new_mission_started_event != null)
        {
            Mission.on_new_mission_started_event(this);
        }
    }

    public void consume_rewards()
    {
        this.Reward.activate();

        if (Mission.on_mission_rewards_consumed_event != null)
        {
            Mission.on_mission_rewards_consumed_event(this);
        }
    }

    /// <summary>
    /// Each part is saved under the mission's key with its own suffix, so the parts do not overlap.
    /// </summary>
    private static string get_assistance_save_key_base(string save_key_base)
    {
        return save_key_base + "Assistance::";
    }

    private static string get_mission_unique_generator_id_save_key(string save_key_base)
    {
        return save_key_base + "UniqueGeneratorID";
    }

    private static string get_objectives_save_key_base(string save_key_base)
    {
        return save_key_base + "Objective::";
    }

    private static string get_rewards_save_key_base(string save_key_base)
    {
        return save_key_base + "Reward::";
    }

    private void load(string save_key)
    {
        this.UniqueGeneratorID = SaveSystem.get_string(Mission.get_mission_unique_generator_id_save_key(save_key), string.Empty);
        this.Objective = LoadHelper.load_objective(get_objectives_save_key_base(save_key));
        this.Reward = LoadHelper.load_reward(Mission.get_rewards_save_key_base(save_key));
        this.Assistance = new MissionAssistance(Mission.get_assistance_save_key_base(save_key));
    }

    /// <summary>
    /// The listener unsubscribes before raising the event, so one objective completion reports the
    /// mission once.
    /// </summary>
    public void on_objective_completed_listener(bool force_skipped)
    {
        this.Objective.on_objective_completed_event -= this.on_objective_completed_listener;

        if (Mission.on_mission_complete_event != null)
        {
            Mission.on_mission_complete_event(this, force_skipped);
        }
    }

    /// <summary>
    /// An objective already at progress 1 or more is not subscribed, so a mission loaded complete
    /// raises no completion event.
    /// </summary>
    public void on_setup()
    {
        if (this.Objective.Progress < 1f)
        {
            this.Objective.on_objective_completed_event += this.on_objective_completed_listener;
        }

        this.Assistance.on_setup(this.Objective);
    }

    /// <summary>
    /// An empty generator ID is not written, and loading such a mission falls back to an empty
    /// string.
    /// </summary>
    public void save(string save_key)
    {
        if (!string.IsNullOrEmpty(this.UniqueGeneratorID))
        {
            SaveSystem.set_string(Mission.get_mission_unique_generator_id_save_key(save_key), this.UniqueGeneratorID);
        }

        this.Objective.save(Mission.get_objectives_save_key_base(save_key));
        this.Reward.save(Mission.get_rewards_save_key_base(save_key));
        this.Assistance.save(Mission.get_assistance_save_key_base(save_key));
    }
}
