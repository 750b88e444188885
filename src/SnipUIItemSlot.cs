using UnityEngine;
using UnityEngine.UI;

public class SnipUIItemSlot : MonoBehaviour
{
	public WeaponConfiguration.ShopItem item;
	public IUIItemSlotCallback iUIItemSlotCallback;
    public bool itemEable;
	public void OnItemClick()
	{
        if (itemEable)
            iUIItemSlotCallback.OnUserItem(item);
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
		itemEable = item != null;
	}
}
