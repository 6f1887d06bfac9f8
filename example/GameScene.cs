/*
 * Builds what the game scene holds, in the order its scripts need: PreGamePanel is created before
 * the maze, so its Start registers PRE_GAME_SHOW before MazeLoader.Start sends it.
 */
using UnityEngine;

public static class GameScene
{
    /// <summary>
    /// The countdown clip's events, one second apart.
    /// </summary>
    private static readonly string[] COUNTER_EVENTS = { "Show3", "Show2", "Show1", "ShowStart", "CountingDone" };

    /// <summary>
    /// Creates every object of the scene from the chosen stage, character and control. Nothing
    /// already in the scene is looked up or reused, so each call adds a fresh set of objects.
    /// </summary>
    public static void Build(int stage, bool isMale, StageInfo.ControlSetting control)
    {
        // The stage select scene keeps the control setting where TutorialPage reads it.
        PlayerPrefs.SetInt("PLAYER_SETTING_CONTROL", (int)control);

        // The same three choices are also kept on a StageInfo object, so the control setting ends
        // up stored twice, here and in the PlayerPrefs entry above.
        StageInfo stageInfo = new GameObject("StageInfo").AddComponent<StageInfo>();
        stageInfo.SelectedStage = stage;
        stageInfo.IsMaleChosen = isMale;
        stageInfo.SelectedControl = control;

        // The tag is set in the initializer, before the Camera is added, so Camera.main, which
        // looks for the MainCamera tag, finds this camera.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        new GameObject("BackgroundCamera").AddComponent<Camera>();
        new GameObject("TopViewCamera").AddComponent<Camera>().orthographic = true;

        GameObject uiRoot = new GameObject("UI Root");
        uiRoot.AddComponent<UIRoot>();
        // The UI camera hangs under UI Root, and every interface object below is made a child of
        // this camera's transform.
        Transform uiCamera = Child(uiRoot.transform, "Camera");
        uiCamera.gameObject.AddComponent<Camera>().orthographic = true;
        uiCamera.gameObject.AddComponent<UICamera>();

        // The counter is built before the pre-game panel so that it can be handed to the panel's
        // Counter field below.
        GameStartCounter counter = BuildCounter(uiCamera);

        GameObject preGame = Child(uiCamera, "PreGamePanel").gameObject;
        PreGamePanel preGamePanel = preGame.AddComponent<PreGamePanel>();
        preGamePanel.StageNameLabel = Child(preGame.transform, "StageNameLabel").gameObject.AddComponent<UILabel>();
        preGamePanel.BestRecordLabel = Child(preGame.transform, "BestRecordLabel").gameObject.AddComponent<UILabel>();
        preGamePanel.ResumeButton = Button(preGame.transform, "ResumeButton", "resume_button");
        // Button has already given the resume button a sprite and a collider; a MazeControlMenu
        // named resume is added on top of them.
        preGamePanel.ResumeButton.AddComponent<MazeControlMenu>().ButtonName = "resume";
        preGamePanel.MainFont = Child(preGame.transform, "MainFont").gameObject;
        preGamePanel.MainFont.AddComponent<UIFont>();
        preGamePanel.Counter = counter;

        Button(uiCamera, "PauseButton", "game_pause").AddComponent<PauseButton>();

        // Maze and MazeLoader share this one object, which carries the Maze tag.
        GameObject maze = new GameObject("Maze") { tag = "Maze" };
        maze.AddComponent<Maze>();
        maze.AddComponent<MazeLoader>();

        new GameObject("AndroidBackButton").AddComponent<AndroidBackButton>().LoadLevel = "StageSelectScene";
        new GameObject("TestButton").AddComponent<TestButton>();
    }

    /// <summary>
    /// Makes the Counter object inactive, gives it a legacy Animation clip and the digit sprites,
    /// and returns the GameStartCounter added last.
    /// </summary>
    private static GameStartCounter BuildCounter(Transform parent)
    {
        Transform counterTransform = Child(parent, "Counter");
        GameObject counter = counterTransform.gameObject;
        // Switched off at once, so the counter's components stay idle until something activates
        // the object.
        counter.SetActive(false);

        AnimationClip clip = new AnimationClip();
        clip.name = "counting";
        // Event i fires at second i: Show3 at 0, Show2 at 1, Show1 at 2, ShowStart at 3 and
        // CountingDone at 4. Each event names a method called on the counter object.
        for (int i = 0; i < COUNTER_EVENTS.Length; i++)
        {
            AnimationEvent countEvent = new AnimationEvent();
            countEvent.time = i;
            countEvent.functionName = COUNTER_EVENTS[i];
            clip.AddEvent(countEvent);
        }
        counter.AddComponent<Animation>().clip = clip;

        // Eleven children in all: number01 to number10 (the 00 format pads 1 to 01), then
        // number_start.
        for (int i = 1; i <= 10; i++)
        {
            Number(counterTransform, "number" + i.ToString("00"));
        }
        Number(counterTransform, "number_start");
        return counter.AddComponent<GameStartCounter>();
    }

    /// <summary>
    /// Each child is named after its sprite and gets its own Animation with no clip set.
    /// </summary>
    private static void Number(Transform counter, string name)
    {
        GameObject number = Child(counter, name).gameObject;
        number.AddComponent<UISprite>().spriteName = name;
        number.AddComponent<Animation>();
    }

    private static GameObject Button(Transform parent, string name, string spriteName)
    {
        GameObject button = Child(parent, name).gameObject;
        button.AddComponent<UISprite>().spriteName = spriteName;
        // The BoxCollider is what lets touches reach the button.
        button.AddComponent<BoxCollider>();
        return button;
    }

    private static Transform Child(Transform parent, string name)
    {
        Transform child = new GameObject(name).transform;
        child.parent = parent;
        return child;
    }
}
