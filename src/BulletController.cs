using UnityEngine;

// The scene's single "BulletController" object, which the sniper weapons find or create on start.
public class BulletController : MonoBehaviour
{
}
