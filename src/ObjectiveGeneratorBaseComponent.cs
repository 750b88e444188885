using UnityEngine;

/// <summary>
/// On Awake, initialises the subclass's generator with every GameConditionBase on the same
/// GameObject.
/// </summary>
public abstract class ObjectiveGeneratorBaseComponent : MonoBehaviour {
	public abstract ObjectiveGeneratorBase Generator {
		get;
	}

	private void Awake() {
		this.Generator.init(this.GetComponents<GameConditionBase>());
	}
}
