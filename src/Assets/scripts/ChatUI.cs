using UnityEngine;

public class ChatUI : MonoBehaviour
{
    public GameChat gameChat;

    private void ButtonPrevious()
    {
        if (gameChat != null)
        {
            gameChat.ButtonPrevious();
        }
    }

    private void ButtonNext()
    {
        if (gameChat != null)
        {
            gameChat.ButtonNext();
        }
    }

    private void ButtonSkip()
    {
        if (gameChat != null)
        {
            gameChat.CloseButton();
        }
    }
}
