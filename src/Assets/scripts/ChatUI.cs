/*
 * Button handlers that pass previous, next and skip on to gameChat; skip closes it.
 */
using UnityEngine;

public class ChatUI : MonoBehaviour
{
    public GameChat gameChat;

    private void ButtonPrevious()
    {
        gameChat.ButtonPrevious();
    }

    private void ButtonNext()
    {
        gameChat.ButtonNext();
    }

    private void ButtonSkip()
    {
        gameChat.CloseButton();
    }
}
