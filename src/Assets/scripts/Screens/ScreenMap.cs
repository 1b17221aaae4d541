/*
 * Shows the current story screen's map. Once GameStart has loaded, Start puts the map bundle's
 * texture on materialMap and places a text marker for each scene; Update runs fades and dialogs
 * and, on a left click with no fade or dialog running, starts the fade to each open scene whose
 * marker square holds the pointer.
 */
using UnityEngine;

public class ScreenMap : MonoBehaviour {
  public Material materialMap;

  /// <summary>
  /// Side, in screen pixels, of the click square centred on each scene's MapX, MapY.
  /// </summary>
  private const float MARKER_SIZE = 64f;

  private void OnApplicationQuit() {
    Globals.Save(false);
    Globals.OnApplicationQuitCheck();
  }

  private void Awake() {
    Admin.CheckGameStart(Application.loadedLevelName);
  }

  private void Start() {
    if (Admin.GameStartLoaded) {
      materialMap.mainTexture = (Texture2D)Admin.GetAssetBundle("Textures/" + Admin.CurrentMapFile + ".unity3d").assetBundle.mainAsset;

      // A marker for each scene of the story screen
      foreach (StoryHiddenObjectScene scene in Admin.CurrentStoryScreen.SceneList) {
        GameObject go = new GameObject();
        go.name = scene.Name;
        go.transform.position = Globals.GetScreenToWorldPoint(scene.MapX, scene.MapY, -1f, 0f, 0f, false, false);
        SpriteText spriteText = (SpriteText)go.AddComponent(typeof(SpriteText));
        spriteText.Text = scene.MapName;
      }
    }
  }

  private void Update() {
    Admin.LogicFade();
    Admin.LogicDialogs();

    if (Input.GetMouseButtonDown(0) && Admin.FadeTimer == null && Admin.CurrentGameDialog == null) {
      foreach (StoryHiddenObjectScene scene in Admin.CurrentStoryScreen.SceneList) {
        // With MapX 300 and MapY 200 the square spans 268 to 332 across and 168 to 232 up from the
        // bottom edge, where Input.mousePosition has its origin; the loop does not stop at a hit,
        // so every open square under the pointer starts its fade.
        if (scene.Open && new Rect(scene.MapX - MARKER_SIZE / 2f, scene.MapY - MARKER_SIZE / 2f, MARKER_SIZE, MARKER_SIZE).Contains(Input.mousePosition)) {
          Admin.StartNextHoSceneFade(scene.Name);
        }
      }
    }
  }
}
