/*
 * Debug toggles that hook static claw events in Awake. When the claw starts closing, they can
 * request a guaranteed grip or skip the next forced-failure check. When a grip happens, they can
 * force the matching claw bonus of every equipped attribute to proc.
 */
using System.Collections.Generic;

public class ClawCheats : MonoBehaviourSingleton<ClawCheats> {
    public bool AlwaysProc {
        get;
        set;
    }

    public bool DisableForcedFailureChecks {
        get;
        set;
    }

    public bool Guarantee {
        get;
        set;
    }


    private void Awake() {
        MonoBehaviourSingleton<ClawCheats>.Instance = this;

        ClawLogic.on_claw_state_change_event += on_claw_state_change_listener;
        ClawLogic.on_grip_event += on_grip_listener;
    }

    private void on_claw_state_change_listener(ClawState state) {
        if (state == ClawState.Closing) {
            if (Guarantee) {
                ClawManager.Current.guarantee_next_grip(null);
            }
            if (DisableForcedFailureChecks) {
                ClawManager.Current.DisableNextForcedFailureCheck = true;
            }
        }
    }

    private void on_grip_listener(List<WorldObject> world_objects) {
        if (AlwaysProc) {
            foreach (ClawAttribute attribute in ClawInventory.Current.Attributes) {
                // Finds the bonus whose type matches this attribute; attributes with no matching
                // bonus fail the check below and are skipped.
                ClawBonusBase bonus = MonoBehaviourSingleton<BonusManager>.Instance.ClawBonuses.Find(x => x.ClawBonusType == attribute.ClawBonusType);
                if (bonus) {
                    bonus.try_proc(true);
                }
            }
        }
    }
}
