/*
 * Plain data for one screen of the story: its type, name, start scene, map, background, the
 * dialogs, chats and minigames run at its start, end and full completion, its scenes and its music
 * tracks.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One screen of the story file
/// </summary>
public class StoryScreen
{
    public string ScreenType = string.Empty;
    public string Name = string.Empty;
    public string StartScene = string.Empty;
    public string Map = string.Empty;
    public string AllCompletedDialog = string.Empty;
    public string AllCompletedChat = string.Empty;
    public string AllCompletedMinigame = string.Empty;
    public string Comicstrip = string.Empty;
    public string Minigame = string.Empty;
    public string StartDialog = string.Empty;
    public string StartChat = string.Empty;
    public string EndDialog = string.Empty;
    public string Background = string.Empty;
    /// <summary>
    /// ScreenMap and ScreenArcadeMode cast every entry to StoryHiddenObjectScene when looping, so
    /// only those may be added.
    /// </summary>
    public ArrayList SceneList = new ArrayList();       //StoryHiddenObjectScene
    public List<string> Music = new List<string>();
}
