/*
 * Drives the arcade level picker. Nothing is set up until GameStart has loaded; then Start builds
 * the level list from every scene of every story screen, opens on the last played level and shows
 * the opening dialog once per run. Previous and Next step through the list with wrap-around, each
 * time rewriting the TextLevel text through ShowPage. Play records the chosen level, switches
 * arcade mode on, queues its three scene bundles and opens ScreenGameArcade; Back queues the title
 * material and returns to the title screen. Quitting saves the game.
 */
using System.Collections;
using UnityEngine;

public class ScreenArcadeMode : MonoBehaviour {
  /// <summary>
  /// Index into Admin.ArcadeScenes of the level shown.
  /// </summary>
  private int page = 0;

  private void OnApplicationQuit() {
    Globals.Save(false);
    Globals.OnApplicationQuitCheck();
  }

  private void Awake() {
    Admin.CheckGameStart(Application.loadedLevelName);
  }

  private void Start() {
    if (Admin.GameStartLoaded) {
      // back from a round, the story's scene and screen are restored
      Admin.IsArcadeMode = false;

      // The arcade levels are the story's hidden object scenes
      if (Admin.ArcadeScenes.Count == 0) {
        foreach (StoryScreen screen in Admin.StoryList) {
          foreach (StoryHiddenObjectScene scene in screen.SceneList) {
            ArcadeScene arcadeScene = new ArcadeScene();
            arcadeScene.Name = scene.Name;
            Admin.ArcadeScenes.Add(arcadeScene);
          }
        }
      }

      // IndexOf gives -1 when there is no current level or it is not in the list, and Max turns
      // that into the first page.
      page = Mathf.Max(0, Admin.ArcadeScenes.IndexOf(Admin.CurrentArcadeScene));
      ShowPage();

      if (!Admin.ShownArcadeStartDialog) {
        Admin.ShowDialog("arcade-s", false, false, string.Empty, 0f);
        Admin.ShownArcadeStartDialog = true;
      }
    }
  }

  private void Update() {
    Admin.LogicDialogs();
  }

  private void ShowPage() {
    ArcadeScene arcadeScene = (ArcadeScene)Admin.ArcadeScenes[page];
    string text = arcadeScene.Name;
    if (arcadeScene.BestTime != 0f) {
      // The cast truncates, so 38.9 seconds shows as "38s"; a level with no time shows its name
      // alone.
      text += " " + ((int)arcadeScene.BestTime).ToString() + "s";
    }
    Globals.SetGameObjectText(text, string.Empty, "TextLevel", "spritetext");
  }

  private void ButtonPrevious() {
    // Count is added before subtracting so the result never goes negative: page 0 of 5 becomes (0
    // + 5 - 1) % 5 = 4.
    page = (page + Admin.ArcadeScenes.Count - 1) % Admin.ArcadeScenes.Count;
    ShowPage();
  }

  private void ButtonNext() {
    page = (page + 1) % Admin.ArcadeScenes.Count;
    ShowPage();
  }

  private void ButtonPlay() {
    Admin.CurrentArcadeScene = (ArcadeScene)Admin.ArcadeScenes[page];
    Admin.IsArcadeMode = true;
    Admin.LoadAssets = new ArrayList();
    // Each level needs three bundles named after it: for a level X, X.unity3d,
    // X-background.unity3d and X-objects.unity3d.
    Admin.LoadAssets.Add("Resources/scenes/" + Admin.CurrentArcadeScene.Name + ".unity3d");
    Admin.LoadAssets.Add("Resources/scenes/" + Admin.CurrentArcadeScene.Name + "-background.unity3d");
    Admin.LoadAssets.Add("Resources/scenes/" + Admin.CurrentArcadeScene.Name + "-objects.unity3d");
    Globals.LoadGotoScreen("ScreenGameArcade");
  }

  private void ButtonBack() {
    Admin.LoadAssets = new ArrayList();
    Admin.LoadAssets.Add("Textures/VideoFrameMainMenuMaterial.unity3d");
    Globals.LoadGotoScreen("ScreenTitle");
  }
}
