/*
 * Holds the player-level generator that the base component initialises in Awake.
 */
using UnityEngine;

public class ObjectiveGeneratorPlayerLevelComponent : ObjectiveGeneratorBaseComponent {
	[SerializeField]
	private ObjectiveGeneratorPlayerLevel m_generator;

	public override ObjectiveGeneratorBase Generator {
		get {
			return this.m_generator;
		}
	}
}
