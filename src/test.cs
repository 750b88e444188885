/*
 * Also in edit mode, rotates its object between identity and 90 degrees about z by rate while
 * testT is set, e.g. 0.5 gives 45; the object is kept across scene loads.
 */
using UnityEngine;
[ExecuteInEditMode]
public class test : MonoBehaviour
{
    public bool testT = false;
    public float rate = 0f;
    public Vector3 delta = Vector3.zero;
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    void Update()
    {
        if (testT)
        {
            transform.rotation = Quaternion.Lerp(Quaternion.identity, Quaternion.Euler(0, 0, 90), rate);
        }
    }
}
