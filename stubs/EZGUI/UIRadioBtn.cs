// Stand-in for EZGUI's UIRadioBtn: radio buttons under the same parent form one group (shown or hidden);
// setting one clears the others.
using System.Collections.Generic;
using UnityEngine;

public class UIRadioBtn : MonoBehaviour
{
	static List<UIRadioBtn> all = new List<UIRadioBtn>();
	bool value;

	public string Text { get; set; } = string.Empty;

	public bool Value
	{
		get { return value; }
		set
		{
			all.RemoveAll(b => !b);
			if (value)
				foreach (UIRadioBtn other in all)
					if (other != this && other.transform.parent == transform.parent)
						other.value = false;
			this.value = value;
		}
	}

	private void Awake()
	{
		all.Add(this);
	}
}
