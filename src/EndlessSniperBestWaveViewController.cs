/*
 * Shows a best-wave reward popup. updateData clones originalItem under itemParent once for each
 * positive amount among cash, gold and exp, then asks UIGridMid to lay the clones out. OnClose,
 * which Escape also triggers, notifies endlessSniperUIManager and destroys the popup.
 */
using UnityEngine;

public class EndlessSniperBestWaveViewController : MonoBehaviour {


    public int wave;
    public GameObject originalItem;
    public Transform itemParent;

    public Resource resource = new Resource();

    public int exp = 0;

    public EndlessSniperUIManager endlessSniperUIManager;
    public void OnClose()
    {
        endlessSniperUIManager.OnBestWaveClose();
        Destroy(this.gameObject);
    }


    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyUp(KeyCode.Escape))
        {

            this.OnClose();
        }
    }


    /// <summary>
    /// Clones are created in the order cash, gold, exp. For example, cash 50, gold 0 and exp 10
    /// give two clones. Each clone is reset to unit scale and zero local position, so the grid
    /// alone places it.
    /// </summary>
    public void updateData()
    {
       

        if (resource.cash > 0)
        {
            GameObject cashObject = Instantiate(originalItem) as GameObject;
            cashObject.transform.parent = itemParent;
            cashObject.transform.localScale = new Vector3(1, 1, 1);
            
            cashObject.transform.localPosition = new Vector3(0, 0, 0);
        }
        if (resource.gold> 0)
        {
            GameObject goldObject = Instantiate(originalItem) as GameObject;
            goldObject.transform.parent = itemParent;
            goldObject.transform.localScale = new Vector3(1, 1, 1);
            goldObject.transform.localPosition = new Vector3(0, 0, 0);
        }
        if (exp > 0)
        {
            GameObject expObject = Instantiate(originalItem) as GameObject;
            expObject.transform.parent = itemParent;
            expObject.transform.localScale = new Vector3(1, 1, 1);
            expObject.transform.localPosition = new Vector3(0, 0, 0);
        }
        


        itemParent.GetComponent<UIGridMid>().Reposition();

    }


}
