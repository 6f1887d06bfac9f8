// Hunters coming out of the spawn boxes, and what they do; with the rules of their states. Stage
// 1's map is drawn in MazeTests.
using System.Linq;
using UnityEngine;
using Xunit;

public class HunterTests : MazeGame
{
    /// <summary>
    /// Node indices of every hunter on the list, sorted ascending so that comparisons do not depend
    /// on the order in which the hunters spawned.
    /// </summary>
    private static int[] HunterNodes()
    {
        return Hunters.Enemies.Select(hunter => hunter.CurrentNodeIndex).OrderBy(node => node).ToArray();
    }

    [Fact]
    public void Stage1sTwoHuntersComeOutOfBothBoxes1Point5SecondsAfterTheCountdownWithCutSceneAndPage2()
    {
        // Page 2 is left unread, which is why it opens when the first hunters arrive.
        CountDown(1, 3);
        Play("wait 0.2");
        Assert.True(IsActive("SmallCutSceneSprite"));
        Assert.Equal("Page2(Clone)", ActivePage());
        // 0.2 + 1.1 = 1.3 s after the countdown with no hunter out, then 0.3 s more reaches 1.6 s
        // with both out, which brackets the 1.5 s spawn time.
        Play("wait 1.1");
        Assert.Empty(Hunters.Enemies);

        Play("wait 0.3");
        // Nodes are numbered row × 15 + column, and a position is (column, 0, -row): node 22 is
        // row 1, column 7, at (7, 0, -1), and node 86 is row 5, column 11, at (11, 0, -5).
        Assert.Equal(new[] { 22, 86 }, HunterNodes());
        Assert.Equal(new[] { new Vector3(7, 0, -1), new Vector3(11, 0, -5) },
            Hunters.Enemies.Select(hunter => hunter.transform.position).OrderBy(p => p.x));

        // Closing the page both marks it read in PlayerPrefs and leaves the game running.
        Play("click CloseButton");
        Assert.True(TutorialPage.IsRead(2));
        Assert.Equal(GameManager.GameState.RUNNING, GameManager.Instance.State);
    }

    [Fact]
    public void AnotherHunterComesEvery30SecondsFromTheNextBoxInTurn()
    {
        CountDown(1, 2, 3);
        // Hidden, the player is not caught during the minute of waiting below.
        Player.IsHiding = true;

        // 30.2 s shows the next spawn's cut scene; 1.4 s later a third hunter has come on node 22,
        // the first box again, because the first two already used both boxes.
        Play("wait 30.2");
        Assert.True(IsActive("SmallCutSceneSprite"));
        Play("wait 1.2");
        Assert.Equal(2, Hunters.Enemies.Count);
        Play("wait 0.2");
        Assert.Equal(3, Hunters.Enemies.Count);
        Assert.Equal(22, Hunters.Enemies[2].CurrentNodeIndex);

        // Thirty seconds after the third hunter, the turn moves on to the box at node 86.
        Play("wait 30");
        Assert.Equal(4, Hunters.Enemies.Count);
        Assert.Equal(86, Hunters.Enemies[3].CurrentNodeIndex);
    }

    [Fact]
    public void AHunterThatSeesThePlayerChasesWithMusicWarningAndTutorialPage3()
    {
        StartWithoutHunters();
        // Page 3 is marked unread again so that the first chase can open it.
        PlayerPrefs.DeleteKey("PAGE_IS_READ3");
        // Node 199 is row 13, column 4, three nodes east of the start at 196 with open floor
        // between; facing west, the hunter looks straight at the player.
        Enemy hunter = AddHunter(199, MovableDirection.WEST);
        Play("wait 0.2");

        Assert.Equal(AiStateEnum.CHASING, State(hunter));
        Assert.Equal(1, Hunters.ChasingEnemyCount);
        Assert.Equal(1, Hunters.TargetByEnemyTime);
        Assert.True(hunter.IsRushing);
        Assert.True(hunter.WarningObj.activeSelf);
        Assert.Contains("play sound: lock_on", Output.ToString());
        Assert.Contains("play music (loop): bgm_chasing", Output.ToString());
        Assert.True(Find<UISprite>("WarningRedFrame").enabled);
        Assert.True(IsActive("Page3(Clone)"));
    }

    [Fact]
    public void AHunterIdlesOneSecondThenWanders()
    {
        StartWithoutHunters();
        Enemy hunter = AddHunter(22, MovableDirection.NORTH);
        Play("wait 0.9");
        Assert.Equal(AiStateEnum.IDLE, State(hunter));

        bool wandered = false;
        // Six single frames give the idle state time to run out, and the flag keeps a wander seen
        // even if the state moves on before the loop ends.
        for (int frame = 0; frame < 6; frame++)
        {
            Host.Frame();
            wandered |= State(hunter) == AiStateEnum.WANDERING;
        }
        Assert.True(wandered);
    }

    [Fact]
    public void WanderingHuntersAreSentOnlyToOpenNodes()
    {
        // AiStateIdle sends a hunter wandering to Maze.GetRandomMovableNode.
        StartGame();

        // A hundred random draws make it unlikely that a blocked node could be returned without
        // being caught.
        for (int i = 0; i < 100; i++)
        {
            Assert.False(Maze.Nodes[Maze.GetRandomMovableNode()].IsBlocked);
        }
    }

    [Fact]
    public void AHunterThatLosesSightSearchesWhereThePlayerWasThenIdles()
    {
        StartWithoutHunters();
        Enemy hunter = AddHunter(199, MovableDirection.WEST);
        Host.Frame();
        Assert.Equal(AiStateEnum.CHASING, State(hunter));

        // Out of sight behind the walls of row 12 while the chase starts, then far away.
        PlacePlayer(166);
        Play("wait 1");
        Assert.Equal(AiStateEnum.LOST_TARGET, State(hunter));
        // MovingTarget holds 166, the node where the player was last seen, and the hunter still
        // counts as chasing while it searches.
        Assert.Equal(166, hunter.MovingTarget);
        Assert.Equal(1, Hunters.ChasingEnemyCount);
        PlacePlayer(28);

        // The 150-frame limit turns a search that never ends into a failure instead of a hang.
        for (int frame = 0; State(hunter) == AiStateEnum.LOST_TARGET; frame++)
        {
            Assert.True(frame < 150, "the search does not end");
            Host.Frame();
        }
        Assert.Equal(AiStateEnum.IDLE, State(hunter));
        Assert.Equal(166, hunter.CurrentNodeIndex);
        // ChasingEnemyCount reaches zero one frame after the hunter turns idle.
        Host.Frame();
        Assert.Equal(0, Hunters.ChasingEnemyCount);
    }

    [Fact]
    public void ACatchHoldsTheHunterFiveSecondsThenItIdles()
    {
        StartWithoutHunters();
        Enemy hunter = AddHunter(199, MovableDirection.WEST);
        Host.Frame();
        // The hunter rushes the three nodes to the player; the 90-frame limit fails a catch that
        // never happens.
        for (int frame = 0; State(hunter) != AiStateEnum.WAITING; frame++)
        {
            Assert.True(frame < 90, "no catch");
            Host.Frame();
        }
        Assert.Equal(GameManager.GameState.PAUSE, GameManager.Instance.State);

        // The lose cut scene ends the game after 2 s; the hunter's wait counts on as play goes on.
        Play("wait 2.2");
        // The lose cut scene has set the game to STOP, so the state is forced back to RUNNING to
        // let the hunter's wait go on counting.
        GameManager.Instance.State = GameManager.GameState.RUNNING;
        // 2.2 + 2.6 = 4.8 s is just under the five-second hold, so the hunter is still waiting,
        // and at most ten more frames must end it.
        Play("wait 2.6");
        Assert.Equal(AiStateEnum.WAITING, State(hunter));
        for (int frame = 0; State(hunter) == AiStateEnum.WAITING; frame++)
        {
            Assert.True(frame < 10, "the wait does not end");
            Host.Frame();
        }
        Assert.Equal(AiStateEnum.IDLE, State(hunter));
    }
}
