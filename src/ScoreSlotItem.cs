using UnityEngine;

// One reward slot (gold, cash or item) of a score view; the view shows or hides it.
public class ScoreSlotItem : MonoBehaviour
{
}
