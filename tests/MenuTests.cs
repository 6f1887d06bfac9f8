// What the player touches during play (the skill button, the pause menu, the top-view map, the
// debug overlay), the hunter indicators, and the panel cache they all rest on.
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void RushMovesTheMaleFasterThenCoolsDownForThirtySeconds()
    {
        // Button control adds the go_straight button, which the test clicks to move one node.
        StartGame(control: StageInfo.ControlSetting.BUTTON);
        Character player = GameManager.Instance.Character;
        Vector3 start = player.transform.position;

        // At half the walking time a node, the step ends after 0.25 s, so by 0.4 s the player has
        // stopped exactly one node north; at walking speed it would still be between nodes.
        Play("click rush", "click go_straight", "wait 0.4"); // walking takes 0.5 s a node, rushing half that
        Assert.True(player.IsRushing);
        Assert.Contains("play sound: speed_up", Output.ToString());
        Assert.False(player.IsMoving);
        Assert.Equal(start + Vector3.forward, player.transform.position);

        player.IsHiding = true; // out of the hunters' sight for the 30 s to come
        // The cooldown counts from the click, so about two seconds after it the label reads 30 − 2
        // = 28 s.
        Play("wait 2");
        Assert.False(player.IsRushing);
        Assert.Contains("label CooldownLabel: 28s", Look());
        Play("click rush");
        // During the cooldown the rush button's collider is disabled, so the click never reaches
        // it.
        Assert.Contains("not touchable (no enabled collider): rush", Output.ToString());
        Play("wait 10");
        Assert.Contains("label CooldownLabel: 18s", Look());

        // 2 + 10 + 18 s covers the full thirty seconds, after which the label is gone and rush
        // works again.
        Play("wait 18");
        Assert.DoesNotContain("CooldownLabel", Look());
        Play("click rush");
        Assert.True(player.IsRushing);

        // a restart in the cooldown leaves no mask that a later pause and resume drains again
        Play("wait 1", "click PauseButton", "click Restart", "wait 5", "click PauseButton", "click Resume", "wait 1");
        // A y scale of zero on DepthMask means no cooldown mask is left covering the button.
        Assert.Equal(0f, Find<Transform>("DepthMask").localScale.y);
    }

    [Fact]
    public void HideKeepsTheFemaleOutOfAHuntersSightForAWhile()
    {
        // For the female character the same rush button triggers hide.
        StartGame(isMale: false);
        Maze maze = GameManager.Instance.Maze;
        // Two rows north of the start and facing south, the hunter has the player in sight before
        // hiding.
        Enemy hunter = PlacedHunter.At(maze.StartNodeIndex - 2 * maze.MazeWidth, MovableDirection.SOUTH);
        Assert.True(hunter.IsTargetVisible());

        Play("click rush");
        Assert.True(GameManager.Instance.Character.IsHiding);
        Assert.Contains("play sound: hide", Output.ToString());
        Assert.False(hunter.IsTargetVisible());
        // 2.1 s is just past the two seconds that hide lasts at level one, its effect value in
        // RankingAndShopTests.
        Play("wait 2.1");
        Assert.False(GameManager.Instance.Character.IsHiding);
    }

    [Fact]
    public void EachHunterHasAnIndicatorHiddenOnlyWhileThePlayerSeesItCloseAhead()
    {
        StartGame();
        Play("wait 1"); // the stage's two hunters are out, far away
        Maze maze = GameManager.Instance.Maze;
        PlacedHunter.At(maze.StartNodeIndex - 2 * maze.MazeWidth, MovableDirection.SOUTH); // in plain sight
        // 9 × 15 + 2 = 137 is row 9, column 2.
        PlacedHunter.At(9 * maze.MazeWidth + 2, MovableDirection.SOUTH); // as close, behind the wall at (2, -11)

        Play("wait 0.1");
        Transform indicators = Find<GameInfoPanelCenter>("PanelInGameInfoCenter(Clone)").transform;
        Assert.Equal(4, GameManager.Instance.EnemyManager.Enemies.Count);
        // Indicators follow the list order: the stage's two hunters, then the hunter in plain
        // sight (index 2, the only one hidden), then the one behind the wall.
        Assert.Equal(new[] { true, true, false, true }, indicators.Cast<Transform>().Select(i => i.gameObject.activeSelf));

        // turned 20 degrees right, the player has the hunter in sight ahead-left: still hidden
        GameManager.Instance.Character.transform.Rotate(Vector3.up, 20f);
        Play("wait 0.1");
        Assert.False(indicators.GetChild(2).gameObject.activeSelf);
    }

    [Fact]
    public void PauseFreezesTimeUntilResumeAndRestartCountsDownInAFreshMaze()
    {
        StartGame();
        Play("click PauseButton");
        // Both the engine time and the game's own clock are captured, so both can be checked for
        // freezing during the pause.
        float time = Time.time, timeLeft = GameManager.Instance.TimeLeft;
        Play("wait 2");
        Assert.Equal(GameManager.GameState.PAUSE, GameManager.Instance.State);
        Assert.Equal(time, Time.time);
        Assert.Equal(timeLeft, GameManager.Instance.TimeLeft);

        Play("click Resume", "wait 1");
        Assert.Equal(GameManager.GameState.RUNNING, GameManager.Instance.State);
        Assert.True(GameManager.Instance.TimeLeft < timeLeft);

        // The old Wall reference is kept so the restart can be shown to destroy it; the check
        // below uses Unity's == on destroyed objects, which compares equal to null even though the
        // C# reference is still set.
        GameObject wall = GameObject.Find("Wall");
        Play("click PauseButton", "click Restart", "wait 0.1");
        Assert.True(wall == null);
        Assert.NotNull(GameObject.Find("Wall"));
        Assert.Contains("play music: countdown", Output.ToString());
        Play("wait 5");
        Assert.Equal(GameManager.GameState.RUNNING, GameManager.Instance.State);
        // More than 178 s left means the clock restarted from the full stage time, and the
        // five-second countdown did not count against it.
        Assert.True(GameManager.Instance.TimeLeft > 178f);
    }

    [Fact]
    public void HelpShowsTheFullTutorialAndBackLeavesForStageSelect()
    {
        StartGame();
        Play("click PauseButton", "click Help");
        // Next goes from Page1_1 to Page2, and two Prev clicks then wrap past the first page to
        // Page3.
        Assert.Contains("sprite Page1_1(Clone)", Look());
        Play("click NextButton");
        Assert.Contains("sprite Page2(Clone)", Look());
        Play("click PrevButton", "click PrevButton");
        Assert.Contains("sprite Page3(Clone)", Look());

        Play("click CloseButton", "click Back");
        Assert.Contains("load level: StageSelectScene", Output.ToString());
        // Leaving by Back puts the time scale back to 1, so the next scene does not start frozen.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheMapShowsTheTopViewWithMarkersUntilResume()
    {
        StartGame();
        Play("wait 1", "click map", "wait 3");
        // Intersect keeps only these three camera names, in the sorted order Cameras returns them.
        Assert.Equal(new[] { "BackgroundCamera", "TopViewCamera" }, Cameras().Intersect(new[] { "Main Camera", "BackgroundCamera", "TopViewCamera" }));
        // The Start marker sits at the player's position, and one Goal marker is made for each of
        // the two hunters.
        Assert.Equal(GameManager.Instance.Character.transform.position, GameObject.Find("Start(Clone)").transform.position);
        Vector3[] markers = Host.Objects.Where(go => go.name == "Goal(Clone)").Select(go => go.transform.position).ToArray();
        Assert.Equal(2, markers.Length);
        // Zip pairs hunters with markers by list order, so this relies on the markers being
        // created in the order of EnemyManager's list.
        Assert.All(GameManager.Instance.EnemyManager.Enemies.Zip(markers), pair =>
            Assert.True(Vector3.Distance(pair.First.transform.position, pair.Second) < 0.2f)); // a frame behind at most
        Assert.False(UIManager.Instance.IsPanelOpen("PanelMazeControlNew"));

        Play("click ResumeButton", "wait 0.1");
        Assert.Equal(new[] { "Main Camera" }, Cameras().Intersect(new[] { "Main Camera", "BackgroundCamera", "TopViewCamera" }));
        Assert.DoesNotContain(Host.Objects, go => go.name == "Start(Clone)" || go.name == "Goal(Clone)");
        Assert.True(UIManager.Instance.IsPanelOpen("PanelMazeControlNew"));
    }

    [Fact]
    public void TheDebugOverlaysButtonsDoWhatTheySay()
    {
        StartGame();
        Play("button Add Money");
        // Fresh PlayerPrefs start the money at zero, so this is the amount the button sets.
        Assert.Equal(10000000, PlayerData.Money);
        Play("button Show alert", "button Sign in", "button Submit score", "button Show leaderboard");
        // The four buttons print one line each, in click order, and the score submitted is always
        // 300000.
        Assert.Contains("android: com.syrevik.Project3dMaze.Alert.showAlert(test, nononooon)\n"
            + "android: com.syrevik.Project3dMaze.GameServicesManager.signIn()\n"
            + "android: com.syrevik.Project3dMaze.GameServicesManager.submitScore(300000)\n"
            + "android: com.syrevik.Project3dMaze.GameServicesManager.showLeaderboard()\n", Output.ToString());
        // delete prefs clears the tutorial flags StartGame wrote as well as the money.
        Play("button delete prefs");
        Assert.False(PlayerPrefs.HasKey("PAGE_IS_READ1"));
        Assert.Equal(0, PlayerData.Money);

        Play("button android back");
        Assert.Equal(GameManager.GameState.STOP, GameManager.Instance.State);
        Assert.Contains("load level: StageSelectScene", Output.ToString());
    }

    [Fact]
    public void HideTestButtonTakesTheOverlayAway()
    {
        StartGame();
        // Once the overlay is hidden, Add Money is no longer found and the money stays 0.
        Play("button Hide Test Button", "button Add Money");
        Assert.Contains("no button: Add Money", Output.ToString());
        Assert.Equal(0, PlayerData.Money);
    }

    [Fact]
    public void ThePanelCacheKeepsOneInstancePerNameUntilALevelLoads()
    {
        StartGame();
        UIManager ui = UIManager.Instance;
        // Hiding a panel that was never shown creates no instance.
        ui.HidePanel("PausePanel");
        Assert.DoesNotContain(Host.Objects, go => go.name == "PausePanel(Clone)");

        ui.ShowPanel("PausePanel", "AnchorCenter");
        // The second ShowPanel reuses the cached instance, so Single finds exactly one clone.
        ui.ShowPanel("PausePanel", "AnchorCenter");
        GameObject panel = Host.Objects.Single(go => go.name == "PausePanel(Clone)");
        Assert.True(ui.IsPanelOpen("PausePanel"));
        ui.HidePanel("PausePanel");
        Assert.False(ui.IsPanelOpen("PausePanel"));

        Application.LoadLevel("StageSelectScene");
        Play("wait 0.1");
        // Loading a level destroys the cached instance; as with the wall, Unity's == sees the
        // destroyed object as null.
        Assert.True(panel == null);
        GameScene.Build(1, true, StageInfo.ControlSetting.STICK); // back in a game scene
        // After the load, ShowPanel builds a new panel instead of handing back the destroyed one.
        ui.ShowPanel("PausePanel", "AnchorCenter");
        Assert.True(ui.IsPanelOpen("PausePanel"));
    }

    private static string[] Cameras()
    {
        // Sorting by name makes the camera order fixed for the Intersect checks.
        return Camera.allCameras.Select(c => c.name).OrderBy(n => n).ToArray();
    }
}
