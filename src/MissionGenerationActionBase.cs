using UnityEngine;

// A component beside a LinearMissionGenerator: its game action runs when the generator makes its mission.
public abstract class MissionGenerationActionBase : MonoBehaviour
{
	protected abstract GameActionBase Action { get; }

	public void activate()
	{
		GameActionBase action = Action;
		if (action == null)
			return;

		IMissionSource mission_source = action as IMissionSource;
		if (mission_source != null)
			mission_source.apply_mission_source_type();

		action.activate();
	}
}
