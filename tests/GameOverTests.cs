// How a game ends (caught, time up) and how the player leaves it, with the result panel and the
// score sent out; and PlacedHunter, which MenuTests uses too.
using UnityEngine;
using Xunit;

public class GameOverTests : GameTest
{
    /// <summary>
    /// Shared prefix of the printed stage 1 leaderboard call; each check appends the expected score
    /// and the closing parenthesis.
    /// </summary>
    private const string LEADERBOARD = "android: com.syrevik.androidplugin.GameServicesManager.submitScore(1, ";

    [Fact]
    public void CaughtPlaysTheLoseCutSceneThenShowsTheLossAndSendsTheScore()
    {
        StartGame();
        Maze maze = GameManager.Instance.Maze;
        // Rows are MazeWidth nodes wide, so StartNodeIndex - MazeWidth is the node just north of
        // the start; facing south, this hunter has the player directly ahead.
        PlacedHunter.At(maze.StartNodeIndex - maze.MazeWidth, MovableDirection.SOUTH);

        // Within 1.5 s the catch pauses the game and shows the arrested cut scene, before any
        // result appears.
        Play("wait 1.5");
        Assert.Equal(GameManager.GameState.PAUSE, GameManager.Instance.State);
        Assert.Contains("play sound: arrested", Output.ToString());
        Assert.Equal("arrested", Find<CutScenePanel>("PanelCutScene(Clone)").CutSceneSprite.spriteName);

        // The reward is read while the cut scene still runs, because this is the value that must
        // reach the leaderboard line, the local best record and the reward label.
        int reward = GameManager.Instance.RewardManager.Reward;
        // Two more seconds outlast the cut scene, so by now the game has stopped and the control
        // panel has closed.
        Play("wait 2");
        Assert.Equal(GameManager.GameState.STOP, GameManager.Instance.State);
        Assert.False(UIManager.Instance.IsPanelOpen("PanelMazeControlNew"));
        Assert.Contains(LEADERBOARD + reward + ")", Output.ToString());
        Assert.Contains("android: com.syrevik.androidplugin.FlurryHelper.sendFlurryEvent(Stage1, ", Output.ToString());
        Assert.Equal(reward, LocalRankingManager.Instance.GetBestRecord(1).ScoreValue);
        string screen = Look();
        Assert.Contains("label ResultLabel: Arrested!", screen);
        Assert.Contains("label RewardLabel: Reward " + GameTool.RewardFormat(reward), screen);
    }

    [Fact]
    public void TimeUpPlaysTheWinCutSceneThenShowsTheWinWithTheStagesBonus()
    {
        StartGame();
        GameManager.Instance.Character.IsHiding = true; // out of the hunters' sight for the whole stage

        // Because the player stays hidden, 180 s of play runs the stage clock out rather than
        // ending in a catch.
        Play("wait 180");
        Assert.Equal(GameManager.GameState.PAUSE, GameManager.Instance.State);
        Assert.Contains("play sound: result_success", Output.ToString());
        Assert.Equal("YouWin", Find<CutScenePanel>("PanelCutScene(Clone)").CutSceneSprite.spriteName);

        // For example, a reward of 2500 would have to show up as 102500 in the leaderboard line,
        // the best record and the reward label.
        int score = GameManager.Instance.RewardManager.Reward + 100000; // stage 1's bonus
        Play("wait 2");
        Assert.Equal(GameManager.GameState.STOP, GameManager.Instance.State);
        Assert.Contains(LEADERBOARD + score + ")", Output.ToString());
        Assert.Equal(score, LocalRankingManager.Instance.GetBestRecord(1).ScoreValue);
        string screen = Look();
        Assert.Contains("label ResultLabel: You got away!", screen);
        Assert.Contains("label RewardLabel: Reward " + GameTool.RewardFormat(score), screen);
    }

    [Fact]
    public void TheBackKeyStopsTheGameAndLoadsStageSelect()
    {
        StartGame();

        Play("key Escape");
        Assert.Equal(GameManager.GameState.STOP, GameManager.Instance.State);
        Assert.Contains("load level: StageSelectScene", Output.ToString());
        Assert.Null(GameObject.Find("Maze"));
    }

    [Fact]
    public void TheResultsBackButtonLoadsStageSelect()
    {
        StartGame();
        // GameOver(false) ends the game as a loss straight away, with no catch and no cut scene;
        // the 0.1 s wait below lets the result panel and its BackButton come up before the click.
        GameManager.Instance.GameOver(false);

        Play("wait 0.1", "click BackButton");
        Assert.Contains("load level: StageSelectScene", Output.ToString());
        Assert.Null(GameObject.Find("Maze"));
    }

    [Fact]
    public void RestartingTheMazeHidesTheResultAndCountsDownToANewGame()
    {
        StartGame();
        GameManager.Instance.GameOver(false);
        Play("wait 0.1");

        // Restart is called while the result panel is still open, so the checks below cover
        // closing that panel as well as a new countdown.
        GameManager.Instance.Restart();
        Play("wait 0.1");
        Assert.False(UIManager.Instance.IsPanelOpen("PanelResult"));
        // Five seconds is the same wait StartGame uses to outlast the countdown.
        Play("wait 5");
        Assert.Equal(GameManager.GameState.RUNNING, GameManager.Instance.State);
    }
}

/// <summary>Puts a hunter on a node as EnemyManager's spawn does: the prefab, Init at a spot, the list.</summary>
public static class PlacedHunter
{
    /// <summary>
    /// Init runs on the hunter before it joins EnemyManager's list, and the spot is never
    /// activated; the caller gets the hunter to check its sight.
    /// </summary>
    public static Enemy At(int node, MovableDirection facing)
    {
        GameObject spotObject = new GameObject("spot");
        spotObject.SetActive(false); // a bare spot, read by Init only
        SpawnSpot spot = spotObject.AddComponent<SpawnSpot>();
        spot.NodeIndex = node;
        // The spawn position is copied from the node, so the hunter stands exactly on the node it
        // is given.
        spot.SpawnPosition = GameManager.Instance.Maze.Nodes[node].Position;
        spot.Direction = facing;

        Enemy hunter = (Object.Instantiate(Resources.Load("Prefabs/Character/Enemy")) as GameObject).GetComponent<Enemy>();
        hunter.Init(spot);
        GameManager.Instance.EnemyManager.Enemies.Add(hunter);
        return hunter;
    }
}
