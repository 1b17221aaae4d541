// Stand-in for EZGUI's UITextField: a text input; UIManager types into it while it has the focus.
using UnityEngine;

public class UITextField : MonoBehaviour, IUIObject
{
	public string Text { get; set; } = string.Empty;

	public void SetInputText(string inputText, ref int insertion)
	{
		Text = inputText;
		if (insertion > Text.Length)
			insertion = Text.Length;
	}
}
