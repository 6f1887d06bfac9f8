// Before play (tutorial page 1 and the countdown), button and stick control, the in-game display,
// and the reward; with the tutorial's page order and the reward's rules.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests here start a stage through the MazeGame helpers, drive it with scripted Play steps, and
/// read the UI through Find and Text.
/// </summary>
public class ControlTests : MazeGame
{
    private static string Text(string label)
    {
        return Find<UILabel>(label).text;
    }

    [Fact]
    public void TheFirstPlayShowsStickTutorialPage1ThenTheCountdownThenTheGameRuns()
    {
        // Pages 2 and 3 are marked read beforehand, which leaves page 1 as the one unread.
        PlayerPrefs.SetInt("PAGE_IS_READ2", 1);
        PlayerPrefs.SetInt("PAGE_IS_READ3", 1);
        GameScene.Build(1, true, StageInfo.ControlSetting.STICK);
        Play("wait 1");
        Assert.True(UIManager.Instance.IsPanelOpen("TutorialPage"));
        // While the tutorial is open the countdown has not started.
        Assert.Equal("Page1_1(Clone)", ActivePage());
        Assert.False(IsActive("Counter"));

        // Closing marks page 1 read and starts the countdown. Two seconds later number02 shows and
        // the state is still STOP.
        Play("click CloseButton", "wait 2");
        Assert.False(UIManager.Instance.IsPanelOpen("TutorialPage"));
        Assert.True(TutorialPage.IsRead(1));
        Assert.True(Find<UISprite>("number02").enabled);
        Assert.Equal(GameManager.GameState.STOP, GameManager.Instance.State);

        // Three seconds after that, five in all since closing, the counter is gone and the state
        // is RUNNING.
        Play("wait 3");
        Assert.False(IsActive("Counter"));
        Assert.Equal(GameManager.GameState.RUNNING, GameManager.Instance.State);
    }

    [Fact]
    public void ButtonsStepTurnAndKeepWalkingWhileStraightIsHeld()
    {
        StartWithoutHunters(StageInfo.ControlSetting.BUTTON);

        // Each turn click turns in place: right from the start gives EAST, and a left turn after
        // it gives NORTH.
        Play("click turn_right", "wait 0.5");
        Assert.Equal(MovableDirection.EAST, Player.Direction);
        Play("click turn_left", "wait 0.5", "click go_straight", "wait 0.6");
        Assert.Equal(MovableDirection.NORTH, Player.Direction);
        // One go_straight click moves one node north, to 181.
        Assert.Equal(181, Player.CurrentNodeIndex);

        Play("press go_straight", "wait 1.4", "release go_straight", "wait 1");
        // Holding straight for 1.4 s keeps walking, at -15 per step north. Three steps from 181
        // give 136, which lies at x = 136 % 15 = 1 and z = -(136 / 15) = -9, matching the position
        // check.
        Assert.Equal(181 - 3 * 15, Player.CurrentNodeIndex);
        Assert.False(Player.IsMoving);
        Assert.Equal(new Vector3(1, 0, -9), Player.transform.position);
    }

    [Fact]
    public void TheStickWalksWhileOnStraightTurnsRightForwardAndStopsWhenTheFingerLifts()
    {
        StartWithoutHunters();

        // Up column 1 from the start until the wall of row 0 stops the walk at node 16.
        Play("down 320 200", "press stick", "hover Straight Button", "move 320 260", "wait 7");
        Assert.Equal(16, Player.CurrentNodeIndex);

        // Over Right after Straight: a right turn and one step east.
        Play("hover Right Button", "hover", "wait 1");
        Assert.Equal(MovableDirection.EAST, Player.Direction);
        Assert.Equal(17, Player.CurrentNodeIndex);

        Play("hover Left Button", "hover", "wait 0.5");
        Assert.Equal(MovableDirection.NORTH, Player.Direction);
        // Left after Right turns back to NORTH without a step, unlike the right turn above.
        Assert.Equal(17, Player.CurrentNodeIndex);

        // After the finger lifts, the walk is expected to end one to three nodes east of 17 and
        // then hold still for a further second.
        Play("hover Right Button", "hover", "wait 0.5", "hover Straight Button", "wait 0.8", "up", "wait 1");
        int stoppedAt = Player.CurrentNodeIndex;
        Play("wait 1");
        Assert.InRange(stoppedAt, 18, 20);
        Assert.Equal(stoppedAt, Player.CurrentNodeIndex);
        Assert.False(Player.IsMoving);
    }

    [Fact]
    public void TutorialPagesWrapBothWaysAndThePageShownIsMarkedReadOnClose()
    {
        StartGame(control: StageInfo.ControlSetting.BUTTON);
        // Page 3's read flag is cleared so the check before closing can see it unread.
        PlayerPrefs.DeleteKey("PAGE_IS_READ3");

        Play("click PauseButton", "click Help");
        Assert.Equal("Page1(Clone)", ActivePage());
        Play("click NextButton");
        Assert.Equal("Page2(Clone)", ActivePage());
        Play("click NextButton");
        Assert.Equal("Page3(Clone)", ActivePage());
        Play("click NextButton");
        // Next from the last page wraps to page 1, and Prev from page 1 wraps to page 3.
        Assert.Equal("Page1(Clone)", ActivePage());
        Play("click PrevButton");
        Assert.Equal("Page3(Clone)", ActivePage());
        Assert.False(TutorialPage.IsRead(3));

        Play("click CloseButton");
        Assert.False(UIManager.Instance.IsPanelOpen("TutorialPage"));
        // Only the page open at close, page 3 here, is marked read.
        Assert.True(TutorialPage.IsRead(3));
    }

    [Fact]
    public void TheDisplayShowsTimeRewardPulseNorthArrowWarningMinuteAlertAndTicks()
    {
        StartGame();
        Player.IsHiding = true;

        // The first second's reward: 0 to 100 a second makes its label pulse, then settle.
        Play("wait 0.3");
        Assert.Equal("100", Text("RewardPerSecondLabel"));
        Assert.True(Find<Transform>("RewardPerSecond").localScale.x > 1.1f);
        // A right turn from the start makes the arrow's z angle about 90 a second later.
        GameManager.Instance.SendMessage(GameEvent.CHARACTER_TURN_RIGHT);
        Play("wait 1");
        Assert.Equal(Vector3.one, Find<Transform>("RewardPerSecond").localScale);
        Assert.Equal("02:58", Text("Timer"));
        // After 1.3 s in all, two seconds' rewards of 100 give 200.
        Assert.Equal("200", Text("Reward"));
        Assert.InRange(Find<Transform>("NorthArrow").localEulerAngles.z, 89f, 91f);

        GameManager.Instance.SendMessage(GameEvent.ENEMY_CHASING_ON);
        Play("wait 0.1");
        Assert.True(Find<UISprite>("WarningRedFrame").enabled);

        GameManager.Instance.SendMessage(GameEvent.ENEMY_CHASING_OFF);
        Play("wait 0.1");
        Assert.False(Find<UISprite>("WarningRedFrame").enabled);

        // The waits so far add up to 60.5 s. The alert then shows 2 and is gone 3 s later.
        Play("wait 59");
        Assert.True(Find<UISprite>("TimeLeftAlert").enabled);
        Assert.Equal("2", Text("TimeLeftLabel"));
        Play("wait 3");
        Assert.False(Find<UISprite>("TimeLeftAlert").enabled);

        Play("wait 80");
        // After 143.5 s of waits no clock_tick has played, and by 153.5 s one has.
        Assert.DoesNotContain("clock_tick", Output.ToString());
        Play("wait 10");
        Assert.Contains("play sound: clock_tick", Output.ToString());
    }

    [Fact]
    public void TheRewardComesEverySecondWithTheStagesExtra()
    {
        StartGame(stage: 4);
        Player.IsHiding = true;

        Play("wait 3");
        // Stage 4 adds 200 to the base 100, so three seconds at 300 give 900.
        Assert.Equal(100 + 200, GameManager.Instance.RewardManager.RewardPerSecond);
        Assert.Equal(3 * 300, GameManager.Instance.RewardManager.Reward);
    }

    [Fact]
    public void TheRewardPerSecondFollowsElapsedTimeRoundedTo30SecondPeriods()
    {
        StartGame();
        Player.IsHiding = true;

        // Frames run one at a time until TimeElapsed passes each mark, and then the rate is
        // checked: 14.5 s gives 100, 16.5 s gives 150, 46.5 s gives 200, and 76.5 s gives 300.
        foreach ((float elapsed, int perSecond) in new[] { (14.5f, 100), (16.5f, 150), (46.5f, 200), (76.5f, 300) })
        {
            while (GameManager.Instance.TimeElapsed < elapsed)
            {
                Host.Frame();
            }
            Assert.Equal(perSecond, GameManager.Instance.RewardManager.RewardPerSecond);
        }
    }

    [Fact]
    public void TheRewardIsDoubledWhileAnyHunterChases()
    {
        StartGame();
        Player.IsHiding = true;

        // With two chases on, the rate is expected to double from 100 to 200.
        GameManager.Instance.SendMessage(GameEvent.ENEMY_CHASING_ON);
        GameManager.Instance.SendMessage(GameEvent.ENEMY_CHASING_ON);
        Play("wait 1.1");
        Assert.Equal(200, GameManager.Instance.RewardManager.RewardPerSecond);

        GameManager.Instance.SendMessage(GameEvent.ENEMY_CHASING_OFF);
        // One CHASING_OFF still leaves one chase, so the rate stays 200. The second one brings it
        // back to 100.
        Play("wait 1.1");
        Assert.Equal(200, GameManager.Instance.RewardManager.RewardPerSecond);

        GameManager.Instance.SendMessage(GameEvent.ENEMY_CHASING_OFF);
        Play("wait 1.1");
        Assert.Equal(100, GameManager.Instance.RewardManager.RewardPerSecond);
    }
}
