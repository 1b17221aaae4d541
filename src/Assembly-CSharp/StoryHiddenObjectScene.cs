/*
 * Plain data for one scene: its names, where its marker sits on the map, the neighbours reached in
 * each direction, and the dialogs, chats and minigames tied to it; every string starts empty
 * rather than null.
 */
using System.Collections;

/// <summary>
/// One hidden object scene of a story screen
/// </summary>
public class StoryHiddenObjectScene
{
    public string Name = string.Empty;
    public string MapName = string.Empty;
    /// <summary>
    /// ScreenMap only answers clicks on markers whose Open is true.
    /// </summary>
    public bool Open = false;
    public string NavigationUp = string.Empty;
    public string NavigationDown = string.Empty;
    public string NavigationLeft = string.Empty;
    public string NavigationRight = string.Empty;
    public string StartChat = string.Empty;
    public string StartDialog = string.Empty;
    public string EndDialog = string.Empty;
    public string OpenDialog = string.Empty;
    public string OpenMinigame = string.Empty;
    public string StartMinigame = string.Empty;
    public string EndMinigame = string.Empty;
    /// <summary>
    /// The marker's centre in screen pixels; ScreenMap takes clicks in a MARKER_SIZE square round
    /// this point.
    /// </summary>
    public float MapX = 0f;
    public float MapY = 0f;
    public ArrayList OpenRules = new ArrayList();       //scene names
}
