// The components and helpers that the rest of the larger program uses, each built on its own
// GameObject and run by frames.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds the objects it needs on fresh GameObjects, runs Host.Frame or scripted Play
/// commands, and then checks object state, the text written to Output, or Host.Errors.
/// </summary>
public class ComponentTests : GameTest
{
    /// <summary>The UI camera that UIManager's anchors hang from, as the game scene has it.</summary>
    private static Camera UICamera()
    {
        // The camera is created before GameManager.Instance is read. The anchor test below expects
        // UIAnchor.uiCamera and the placeholder's parent to be this camera.
        Camera camera = new GameObject("Camera").AddComponent<Camera>();
        // Only the getter's effect is wanted here; its value is thrown away.
        _ = GameManager.Instance;
        return camera;
    }

    private static GameObject Button(string name, Transform parent = null)
    {
        GameObject button = new GameObject(name);
        // With the default null parent the setter still runs: the button keeps its world pose at
        // the root, and Host.Refresh is called.
        button.transform.parent = parent;
        button.AddComponent<BoxCollider>();
        return button;
    }

    private static int PathSpheres()
    {
        // Counts the objects tagged Path, which the maze test expects the path-display calls to
        // create and remove.
        return GameObject.FindGameObjectsWithTag("Path").Length;
    }

    [Fact]
    public void TheTvPanelOpensItsLinksAndHidesAndAHelperButtonSendsItsEvent()
    {
        GameObject tv = new GameObject("TvPage");
        tv.AddComponent<TvPanel>();
        Button("FujiButton").AddComponent<UIButtonHelper>().OnClickEventId = GameEvent.LINK_TO_FUJI_TV;
        Button("VideolandButton").AddComponent<UIButtonHelper>().OnClickEventId = GameEvent.LINK_TO_VIDEOLAND;
        Button("CloseButton").AddComponent<UIButtonHelper>().OnClickEventId = GameEvent.TV_HIDE;
        // One frame runs before any click, so the newly added components have been through a frame
        // of the host.
        Host.Frame();

        // Each link button is expected to write one "open url:" line to Output, and the panel is
        // still active after both clicks.
        Play("click FujiButton", "click VideolandButton");
        Assert.Contains("open url: http://www.fujitv.co.jp/tosochu/index.html", Output.ToString());
        Assert.Contains("open url: http://japan.videoland.com.tw/channel/1007a/", Output.ToString());
        Assert.True(tv.activeSelf);

        // TV_HIDE is expected both to deactivate the panel and to move it under UIManager's
        // DisableZone.
        Play("click CloseButton");
        Assert.False(tv.activeSelf);
        Assert.Same(UIManager.Instance.DisableZone, tv.transform.parent);
    }

    [Fact]
    public void ClickingAToggleButtonChecksItUnchecksTheOthersAndCallsBackOnce()
    {
        ToggleButtonGroup group = new GameObject("Group").AddComponent<ToggleButtonGroup>();
        // The list is filled by hand in UniqueId order 1 to 3, and the isChecked check below
        // depends on that order.
        group.mButtons = new List<UIToggleButton>();
        for (int id = 1; id <= 3; id++)
        {
            UIToggleButton toggle = Button("Toggle" + id, group.transform).AddComponent<UIToggleButton>();
            toggle.UniqueId = id;
            group.mButtons.Add(toggle);
        }
        List<int> selected = new List<int>();
        group.SetRefreshCB((g, id) => selected.Add(id));
        // Selecting 1 in code does not reach the callback, so selected ends as just {3}.
        group.SetCurrentSelected(1);
        Host.Frame();

        // The second click on the already checked Toggle3 must neither uncheck it nor call back
        // again. The checks therefore read false, false, true, with one callback for 3.
        Play("click Toggle3", "click Toggle3");

        Assert.Equal(new[] { false, false, true }, group.mButtons.Select(b => b.isChecked));
        Assert.Equal(new[] { 3 }, selected);
        Assert.Equal(3, group.GetCurrentSelectedId());
    }

    [Fact]
    public void TheTestButtonOpensTheFullTutorialWithItsPageButtons()
    {
        UICamera();
        Button("MyTestButton").AddComponent<MyTestButton>();
        Host.Frame();

        // One click is expected to open TutorialPage showing page 1_1, together with its Next and
        // Prev buttons.
        Play("click MyTestButton");

        Assert.True(UIManager.Instance.IsPanelOpen("TutorialPage"));
        Assert.NotNull(GameObject.Find("Page1_1(Clone)"));
        Assert.NotNull(GameObject.Find("NextButton"));
        Assert.NotNull(GameObject.Find("PrevButton"));
    }

    [Fact]
    public void PanelsShowUnderNamedAnchorsBuiltOnceHideIntoTheDisableZoneAndReopen()
    {
        Camera camera = UICamera();
        UIManager ui = UIManager.Instance;
        Assert.False(ui.IsPanelOpen("PausePanel"));

        // PausePanel and PanelResult share AnchorCenterLeft, so that anchor must be built once and
        // reused. PanelCutScene gets its own AnchorBottom.
        ui.ShowPanel("PausePanel", "AnchorCenterLeft");
        ui.ShowPanel("PanelResult", "AnchorCenterLeft");
        ui.ShowPanel("PanelCutScene", "AnchorBottom");

        Transform anchor = camera.transform.FindChild("AnchorCenterLeft");
        // Counts direct children by name through the Transform enumerator, which proves no second
        // AnchorCenterLeft was added.
        Assert.Equal(1, camera.transform.Cast<Transform>().Count(t => t.name == "AnchorCenterLeft"));
        // The anchor's side is expected to follow its name: CenterLeft gives Left, and Bottom
        // gives Bottom.
        Assert.Equal(UIAnchor.Side.Left, anchor.GetComponent<UIAnchor>().side);
        Assert.Same(camera, anchor.GetComponent<UIAnchor>().uiCamera);
        Assert.Equal(UIAnchor.Side.Bottom, camera.transform.FindChild("AnchorBottom").GetComponent<UIAnchor>().side);
        PausePanel pause = anchor.gameObject.GetComponentsInChildren<PausePanel>().Single();
        Assert.True(ui.IsPanelOpen("PausePanel"));

        // Hiding one panel moves it into DisableZone and leaves the other panel on the same anchor
        // open.
        ui.HidePanel("PausePanel");
        Assert.False(ui.IsPanelOpen("PausePanel"));
        Assert.Same(ui.DisableZone, pause.transform.parent);
        Assert.True(ui.IsPanelOpen("PanelResult"));

        // Showing the panel again is expected to reuse the same PausePanel instance and move it
        // back under the existing anchor, rather than build a new one.
        ui.ShowPanel("PausePanel", "AnchorCenterLeft");
        Assert.Same(anchor, pause.transform.parent);
        Assert.True(ui.IsPanelOpen("PausePanel"));

        // without a strategy the creator falls back to UIAnchorNull's bare placeholder
        Transform placeholder = new UIAnchorCreator("Camera", null).GetAnchor("AnchorTop");
        Assert.Equal("AnchorTop", placeholder.name);
        Assert.Same(camera.transform, placeholder.parent);
        Assert.Null(placeholder.GetComponent<UIAnchor>());
    }

    [Fact]
    public void CameraHelpersScaleToTheScreenFitAViewportAndKeepTheAtlasWithoutAReplacement()
    {
        // Only a CameraScaler is added, so the Camera read back here must come along with it.
        Camera scaled = new GameObject("Scaled").AddComponent<CameraScaler>().GetComponent<Camera>();

        Camera source = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        source.orthographic = true;
        source.orthographicSize = 5f;
        // The orthographic half-height is 5, so the half-width is 5 times the aspect ratio. The
        // corners below sit at half of each half-extent, so they cover the middle half of the
        // view.
        float halfWidth = 5f * Screen.width / Screen.height;
        UIViewport viewport = new GameObject("Viewport").AddComponent<UIViewport>();
        viewport.fullSize = 2f;
        viewport.topLeft = new GameObject("TopLeft").transform;
        viewport.topLeft.position = new Vector3(-halfWidth / 2f, 2.5f, 1f);
        viewport.bottomRight = new GameObject("BottomRight").transform;
        // With corners at x = ±halfWidth/2 and y = ±2.5, inside a view of ±halfWidth by ±5, the
        // viewport rect is expected to be (0.25, 0.25, 0.5, 0.5).
        viewport.bottomRight.position = new Vector3(halfWidth / 2f, -2.5f, 1f);

        ResolutionSwitchController switcher = new GameObject("Switcher").AddComponent<ResolutionSwitchController>();
        switcher.HDAtlasName = "HD";
        switcher.ReferenceAtlas = new GameObject("Atlas");
        UIAtlas atlas = switcher.ReferenceAtlas.AddComponent<UIAtlas>();

        Host.Frame();

        Assert.Empty(Host.Errors);
        // The expected size works out as follows: 1136 / 640 = 1.775, times 1.33 is 2.36075, and
        // halved that is about 1.1804.
        Assert.Equal(1.33f * 1136f / 640f / 2f, scaled.orthographicSize, 4);
        Rect rect = viewport.GetComponent<Camera>().rect;
        Assert.Equal(new[] { 0.25f, 0.25f, 0.5f, 0.5f }, new[] { rect.x, rect.y, rect.width, rect.height }.Select(v => (float)System.Math.Round(v, 4)));
        // With fullSize 2 and a rect half the screen high, the viewport camera's size is expected
        // to be 1.
        Assert.Equal(1f, viewport.GetComponent<Camera>().orthographicSize, 4);
        // Only HDAtlasName is set and no atlas by that name is built here, so the test expects
        // replacement to stay null and Host.Errors to stay empty.
        Assert.Null(atlas.replacement);
        // A UITiledSprite seen through UISprite is expected to report type Tiled.
        Assert.Equal(UISprite.Type.Tiled, ((UISprite)new GameObject("Tiles").AddComponent<UITiledSprite>()).type);
    }

    [Fact]
    public void PathDebuggingFindsShowsAndHidesPathsOnASmallMaze()
    {
        // 0 1 2 3
        // 4 # 6 7
        // 8 9 A B   start 0, goal 6
        Maze maze = new GameObject("Maze") { tag = "Maze" }.AddComponent<Maze>();
        maze.MazeWidth = 4;
        maze.MazeHeight = 3;
        for (int i = 0; i < 12; i++)
        {
            // Node i sits at x = i % 4 and z = -(i / 4), so row r lies at z = -r. The last
            // argument is true only for node 5, the # in the map above.
            maze.AddNode(i, new Vector3(i % 4, 0f, -(i / 4)), i == 5);
        }
        // InitMazeData runs after all twelve nodes exist and before the start and goal are set.
        maze.InitMazeData();
        maze.StartNodeIndex = 0;
        maze.GoalNodeIndex = 6;

        // With node 5 blocked, the shortest route is 0, 1, 2, 6 (the way through 4, 8, 9 and 10 is
        // longer), so the first step from 0 is east.
        Assert.Equal(MovableDirection.EAST, PathFinder.AStar.FindNextStepNode(maze, 0));
        PathFinder.AStar.ShowPath(maze);
        Assert.Equal(4, PathSpheres());
        // Markers for nodes 0, 1, 2 and 6 sit at x = 0, 1, 2 and 2, which are the sorted values
        // checked here.
        Assert.Equal(new[] { 0f, 1f, 2f, 2f }, GameObject.FindGameObjectsWithTag("Path").Select(go => go.transform.position.x).OrderBy(x => x));

        PathFinder.BFS.Search(maze);
        // Chain follows ParentNode back to the start, so the arrays run goal first: 6 came from 2,
        // 2 from 1, and 1 from 0.
        Assert.Equal(new[] { 6, 2, 1, 0 }, Chain(maze.Nodes[6]));
        Assert.Equal(new[] { 9, 8, 4, 0 }, Chain(maze.Nodes[9]));

        maze.SearchPath(0);
        List<List<int>> paths = PathFinder.SearchAllPaths.Paths;
        // The paths are expected shortest first, with 0, 1, 2, 6 leading, their lengths never
        // decreasing, and every one ending at goal 6.
        Assert.Equal(new[] { 0, 1, 2, 6 }, paths[0]);
        Assert.True(paths.Count > 2);
        Assert.Equal(paths.Select(p => p.Count).OrderBy(n => n), paths.Select(p => p.Count));
        Assert.All(paths, p => Assert.Equal(6, p.Last()));

        PathFinder.SearchAllPaths.ShowPath(1);
        Host.Frame();
        // The markers shown for path 1 are expected to number one per node on that path.
        Assert.Equal(paths[1].Count, PathSpheres());
        PathFinder.SearchAllPaths.HidePath();
        Host.Frame();
        Assert.Equal(0, PathSpheres());
    }

    private static int[] Chain(Maze.Node node)
    {
        List<int> chain = new List<int>();
        // The walk ends after node 0, the start, whose ParentNode is null.
        for (; node != null; node = node.ParentNode)
        {
            chain.Add(node.Index);
        }
        return chain.ToArray();
    }

    [Fact]
    public void TheAudioPlayerPlaysPausesAndStopsMusicWithoutRestartingAPlayingOne()
    {
        AudioPlayer player = AudioPlayer.Instance;
        player.PlayAudio("button");
        player.PlayMusic("bgm_chasing", true);
        // The repeat call for the track already playing is expected to print nothing, so Output
        // holds only one music line.
        player.PlayMusic("bgm_chasing", true);
        Assert.Equal("play sound: button\nplay music (loop): bgm_chasing\n", Output.ToString().Replace("\r", ""));
        Assert.True(player.MusicAudioSource.isPlaying);

        // Pausing is checked through pitch: 0 while paused, and back to 1 on resume.
        player.PauseMusic(true);
        Assert.Equal(0f, player.MusicAudioSource.pitch);
        player.PauseMusic(false);
        Assert.Equal(1f, player.MusicAudioSource.pitch);

        player.StopMusic();
        Assert.False(player.MusicAudioSource.isPlaying);
        // After StopMusic the track is no longer playing, so the same call now starts it again and
        // writes a second line.
        player.PlayMusic("bgm_chasing", true);
        Assert.EndsWith("play music (loop): bgm_chasing\nplay music (loop): bgm_chasing\n", Output.ToString().Replace("\r", ""));
    }

    [Fact]
    public void GameToolFormatsScoresTimesAndRewards()
    {
        // ScoreFormat keeps hundredths: 75.5 is 1 minute 15.50 seconds.
        Assert.Equal("01:15.50", GameTool.ScoreFormat(75.5f));
        // TimeFormat rounds to the nearest second: 119.6 gives 120 s, shown as "02:00", while 59.4
        // gives 59 s.
        Assert.Equal("02:00", GameTool.TimeFormat(119.6f));
        Assert.Equal("00:59", GameTool.TimeFormat(59.4f));
        // Rewards are padded to six digits with a comma, so 0 gives "000,000". Longer numbers keep
        // all their digits, with a comma every three.
        Assert.Equal("000,000", GameTool.RewardFormat(0));
        Assert.Equal("1,234,567", GameTool.RewardFormat(1234567));
    }
}
