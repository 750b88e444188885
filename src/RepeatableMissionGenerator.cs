/*
 * Builds one mission from an objective generator that is active and does not clash with the
 * missions passed in, plus a reward from a randomly picked reward generator. It then updates the
 * cooldown counters of the objective generators. If the chosen objective generator has a
 * difficulty rating, that rating goes to the reward generator, so scaling rewards follow objective
 * difficulty.
 */
using System.Collections.Generic;
using UnityEngine;

public class RepeatableMissionGenerator : MissionGenerator
{
    public RepeatableMissionGenerator()
    {
    }

    /// <summary>
    /// Returns null when no objective generator qualifies or when either random pick comes back
    /// null. Cooldown counters change only on the all-excluded path and on a successful build.
    /// </summary>
    public Mission generate_mission(List<Mission> ignore_list)
    {
        List<ObjectiveGeneratorBase> list  = new List<ObjectiveGeneratorBase>();
        foreach (ObjectiveGeneratorBase objectiveGeneratorBase in this.ObjectiveGenerators)
        {
            if (!objectiveGeneratorBase.IsGeneratorActive)
            {
                continue;
            }
            // Set when a mission in ignore_list was made by this same generator, or when its
            // objective conflicts with this generator's objective type. Either case drops the
            // generator from the candidates.
            bool   flag  = false;
            foreach (Mission mission in ignore_list)
            {
                if (mission.Objective.UniqueObjectiveGeneratorID == objectiveGeneratorBase.UniqueID)
                {
                    flag = true;
                    break;
                }
                else if (!mission.Objective.is_conflicting(objectiveGeneratorBase.ObjectiveType))
                {
                    continue;
                }
                flag = true;
                break;
            }

            if (flag)
            {
                continue;
            }
            list.Add(objectiveGeneratorBase);
        }
        // When every generator is excluded, all counters still drop by one and no mission is
        // built.
        if (list.Count == 0)
        {
            this.ObjectiveGenerators.ForEach((ObjectiveGeneratorBase x) => x.CooldownCounter -= 1);
            return null;
        }
        // Only generators that passed the filter are candidates here.
        ObjectiveGeneratorBase random_object = UtilityHelper.get_random_object <ObjectiveGeneratorBase>(list);
        if (random_object == null)
        {
            return null;
        }
        // The reward generator is chosen independently of the objective.
        RewardGeneratorBase   rewardGeneratorBase = UtilityHelper.get_random_object <RewardGeneratorBase>(this.RewardGenerators);
        if (rewardGeneratorBase == null)
        {
            return null;
        }
        // Generators that implement IDifficultyRating pass their rating; others pass 1, which
        // leaves a get_scaled_amount result unscaled.
        RewardBase rewardBase = rewardGeneratorBase.generate(random_object as IDifficultyRating == null ? 1f : (random_object as IDifficultyRating).DifficultyRating);
        ObjectiveBase objectiveBase = random_object.generate();
        // The chosen generator's counter resets to its full Cooldown and every other counter drops
        // by one. For example, with Cooldown 3 the chosen one goes to 3 while a sibling at 2 goes
        // to 1.
        foreach (ObjectiveGeneratorBase objectiveGenerator in this.ObjectiveGenerators)
        {
            if (objectiveGenerator != random_object)
            {
                objectiveGenerator.CooldownCounter -= 1;
            }
            else
            {
                objectiveGenerator.CooldownCounter = objectiveGenerator.Cooldown;
            }
        }
        // The mission records this generator's UniqueGeneratorID together with new assistance
        // data.
        return new Mission(objectiveBase, rewardBase, this.UniqueGeneratorID, new MissionAssistance(new MissionAssistanceData()));

    }

    /// <summary>
    /// This generator reports itself active unconditionally.
    /// </summary>
    public override bool IsGeneratorActive
    {
        get
        {
            return true;
        }
    }
}
