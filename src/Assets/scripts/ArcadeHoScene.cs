/*
 * Runs one timed arcade round of a hidden object scene. Init remembers the story's current scene
 * and screen, then builds and shows a fresh HoScene under a one-scene story screen, so it must run
 * before Update or OnGUI, which use currentScene. Update feeds the dialog and scene logic each
 * frame and adds time until the scene is completed; once the victory particles are gone it records
 * the best time once, plays the finish effect and sound, and opens the finishing dialog. OnGUI
 * only draws the scene.
 */
using UnityEngine;

public class ArcadeHoScene
{
    public HoScene currentScene = null;
    public GameDialog currentGameDialog = null;
    /// <summary>
    /// The story's scene and screen as they stood before Init replaced them; nothing in this class
    /// writes them back.
    /// </summary>
    public Scene OldCurrentScene = null;
    public StoryScreen OldCurrentStoryScreen = null;

    private ArcadeScene arcadeScene = null;
    private float roundTime = 0f;
    private bool roundDone = false;

    public void Init(ArcadeScene theArcadeScene)
    {
        arcadeScene = theArcadeScene;
        OldCurrentScene = Admin.CurrentScene;
        OldCurrentStoryScreen = Admin.CurrentStoryScreen;

        // The round plays on its own story screen, so the story's is untouched
        StoryHiddenObjectScene storyScene = new StoryHiddenObjectScene();
        storyScene.Name = arcadeScene.Name;
        storyScene.Open = true;
        Admin.CurrentStoryScreen = new StoryScreen();
        Admin.CurrentStoryScreen.SceneList.Add(storyScene);

        currentScene = new HoScene();
        currentScene.name = arcadeScene.Name;
        currentScene.Create();
        currentScene.LoadScene(Globals.PATH_SCENES + currentScene.name, false);
        Admin.CurrentScene = currentScene;
        currentScene.ShowScene(storyScene);
        currentScene.CreateCurrentObjects();
    }

    public void Update()
    {
        // Clicks are blocked only around the scene's Logic call, while a dialog or the menu is
        // open, and unblocked right after so the rest of the frame sees clicks normally.
        Admin.IgnoreMouseClick = currentGameDialog != null || Admin.IsShowingMenu;

        if (currentGameDialog != null)
            currentGameDialog.Update();

        currentScene.Logic();
        Admin.IgnoreMouseClick = false;

        if (roundDone)
            return;

        // The clock pauses while the menu shows and stops for good once the scene is completed.
        if (!currentScene.completedScene)
            roundTime += Admin.IsShowingMenu ? 0f : Time.deltaTime;
        else if (currentScene.victoryParticleTimer == null)
        {
            // roundDone makes this block run once, after the victory particle timer has been
            // cleared.
            roundDone = true;
            // A BestTime of 0 means no time yet, so the first finished round always sets it; with
            // a best of 42.5 and a round of 38.1 it becomes 38.1.
            if (arcadeScene.BestTime == 0f || roundTime < arcadeScene.BestTime)
                arcadeScene.BestTime = roundTime;

            GameObject.Instantiate(Admin.ParticleRoundDone);
            Admin.SoundCore.PlaySound(((ScreenGameArcade)GameObject.Find("ScreenGameArcade").GetComponent("ScreenGameArcade")).SoundRoundDone);

            currentGameDialog = new GameDialog();
            currentGameDialog.Show("arcade-finished", string.Empty, 0f);
        }
    }

    public void OnGUI()
    {
        currentScene.DrawGUI();
    }
}
