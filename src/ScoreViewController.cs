using UnityEngine;

// The story mission's score view that the player side keeps a reference to.
public class ScoreViewController : MonoBehaviour
{
}
