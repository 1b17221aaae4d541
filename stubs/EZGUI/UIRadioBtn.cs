// Stand-in for EZGUI's UIRadioBtn: radio buttons under the same parent form one group (shown or hidden);
// setting one clears the others.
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
			if (value && transform.parent != null)
				foreach (Transform sibling in transform.parent)
					foreach (Component other in sibling.gameObject.components)
						if (other is UIRadioBtn)
							((UIRadioBtn)other).value = false;
			this.value = value;
		}
	}
}
