// Stand-in for EZGUI's UIManager: the singleton that holds the focused control and types Input.inputString into it.
using System;
using UnityEngine;

public class UIManager : MonoBehaviour
{
	static UIManager s_instance;
	IUIObject focus;

	// caret position in the focused text field
	public int insert;
	public TouchScreenKeyboard iKeyboard;

	public static UIManager instance
	{
		get
		{
			if (s_instance == null)
				s_instance = Engine.Singleton<UIManager>();
			return s_instance;
		}
	}

	public IUIObject FocusObject
	{
		get { return focus; }
		set
		{
			focus = value;
			if (value is UITextField)
				insert = ((UITextField)value).Text.Length;
		}
	}

	private void Update()
	{
		UITextField field = focus as UITextField;
		if (field == null)
			return;
		foreach (char c in Input.inputString)
		{
			string text = field.Text;
			insert = Math.Min(insert, text.Length);
			if (c == '\b')
			{
				if (insert > 0)
					field.Text = text.Remove(--insert, 1);
			}
			else if (!char.IsControl(c))
				field.Text = text.Insert(insert++, c.ToString());
		}
	}
}
