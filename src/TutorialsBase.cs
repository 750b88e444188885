using UnityEngine;

// One tutorial step that PlayerTutorialsController loads and hands itself to.
public class TutorialsBase : MonoBehaviour
{
	public PlayerTutorialsController playerTutorialsController;
}
