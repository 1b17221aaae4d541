// Stand-in for EZGUI's UIRadioBtn: radio buttons under the same parent form one group; setting one clears the others.
using UnityEngine;

public class UIRadioBtn : MonoBehaviour
{
	bool value;

	public string Text { get; set; } = string.Empty;

	public bool Value
	{
		get { return value; }
		set
		{
			if (value)
				foreach (UIRadioBtn other in FindObjectsOfType(typeof(UIRadioBtn)))
					if (other != this && other.transform.parent == transform.parent)
						other.value = false;
			this.value = value;
		}
	}
}
