using UnityEngine;
using UnityEngine.UI;

public class SnipUIItemCell : MonoBehaviour
{
	public WeaponConfiguration.ShopItem item;
	public SnipUIManager manager;
	public void OnItemClick()
	{
		manager.OnUserItem(item);
	}
	// Start is called before the first frame update
	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void updateData()
    {
    }
}
