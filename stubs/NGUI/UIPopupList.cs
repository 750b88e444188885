// Stand-in for NGUI's UIPopupList, as the project uses it (with its DropDownList and label-position helpers).
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	// The list whose onChange is running.
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public int fontSize = 16;
	public Vector2 padding = new Vector2(4f, 4f);

	[SerializeField] string mSelectedItem;
	GameObject mChild;

	// The open drop-down, one label per item; null while closed.
	public GameObject DropDownList { get { return mChild; } }

	public bool isOpen { get { return mChild != null; } }

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			mSelectedItem = value;
			if (mSelectedItem == null) return;
			UIPopupList previous = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = previous; }
		}
	}

	// A tap on the list opens or closes the drop-down.
	public void OnClick()
	{
		if (mChild == null) Show();
		else Close();
	}

	public void Show()
	{
		if (mChild != null || items.Count == 0) return;
		mChild = new GameObject("Drop-down List");
		mChild.layer = gameObject.layer;
		mChild.transform.parent = transform;
		mChild.transform.localPosition = new Vector3(0f, -fontSize - padding.y, 0f);
		mChild.transform.localRotation = Quaternion.identity;
		mChild.transform.localScale = Vector3.one;

		int width = Mathf.RoundToInt(get_background_width() - padding.x * 2f);
		for (int i = 0; i < items.Count; ++i)
		{
			string item = items[i];
			GameObject go = new GameObject(item);
			go.layer = gameObject.layer;
			go.transform.parent = mChild.transform;
			go.transform.localPosition = new Vector3(padding.x, -padding.y - i * (fontSize + padding.y), 0f);
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			UILabel label = go.AddComponent<UILabel>();
			label.pivot = UIWidget.Pivot.TopLeft;
			label.text = item;
			label.width = width;
			label.height = fontSize;
			UIEventTrigger trigger = go.AddComponent<UIEventTrigger>();
			EventDelegate.Add(trigger.onPress, delegate { select(item); });
		}
	}

	public void Close()
	{
		if (mChild == null) return;
		Destroy(mChild);
		mChild = null;
	}

	void select(string item)
	{
		value = item;
		Close();
	}

	// Width of the drop-down's background: the widest item's text (half a font size a character) and padding.
	public float get_background_width()
	{
		int longest = 0;
		foreach (string item in items)
			if (item != null && item.Length > longest) longest = item.Length;
		return longest * fontSize * 0.5f + padding.x * 2f;
	}

	// World position of the item's label in the open drop-down (of the list itself while closed).
	public Vector3 get_label_position(int index)
	{
		if (mChild == null || index < 0 || index >= mChild.transform.childCount) return transform.position;
		return mChild.transform.GetChild(index).position;
	}
}
