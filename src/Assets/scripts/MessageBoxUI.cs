/*
 * Confirms the linked game dialog when Return goes down; nothing happens while gameDialog is
 * unset.
 */
using UnityEngine;

public class MessageBoxUI : MonoBehaviour
{
    public GameDialog gameDialog;

    public MessageBoxUI()
    {

    }

    private void Start()
    {
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            this.ButtonOK();
        }
    }

    private void ButtonOK()
    {
        if (gameDialog != null)
        {
            gameDialog.ButtonOK();
        }
    }
}
