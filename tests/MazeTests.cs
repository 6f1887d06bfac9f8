// A stage's maze from its map; and two rules the hunters rest on: A* over the maze's nodes, and
// walls blocking sight. MazeGame holds the helpers that the maze, control and hunter tests share.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public abstract class MazeGame : GameTest
{
    protected static Maze Maze { get { return GameManager.Instance.Maze; } }

    protected static Character Player { get { return GameManager.Instance.Character; } }

    protected static EnemyManager Hunters { get { return GameManager.Instance.EnemyManager; } }

    /// <summary>Builds stage 1 with the given tutorial pages read, and runs frames until the
    /// countdown ends.</summary>
    protected static void CountDown(params int[] readPages)
    {
        foreach (int page in readPages)
        {
            PlayerPrefs.SetInt("PAGE_IS_READ" + page, 1);
        }
        GameScene.Build(1, true, StageInfo.ControlSetting.STICK);
        for (int frame = 0; GameManager.Instance.State == GameManager.GameState.STOP; frame++)
        {
            Assert.True(frame < 300, "the countdown does not end");
            Host.Frame();
        }
    }

    /// <summary>Stage 1 running with the first hunters taken away again as soon as they come.</summary>
    protected void StartWithoutHunters(StageInfo.ControlSetting control = StageInfo.ControlSetting.STICK)
    {
        StartGame(control: control);
        Play("wait 1");
        Hunters.ClearEnemy();
        Host.Frame();
    }

    /// <summary>Puts the player on a node facing north, as the game does at the start.</summary>
    protected static void PlacePlayer(int node)
    {
        Maze.StartNodeIndex = node;
        GameManager.Instance.SendMessage(GameEvent.CHARACTER_INIT_POSITION);
        Host.Frame();
    }

    /// <summary>A hunter placed on a node facing dir, as EnemyManager places one at a spawn spot; on
    /// its list, so that the in-game panel measures the distance to the player that sight uses.</summary>
    protected static Enemy AddHunter(int node, MovableDirection dir)
    {
        GameObject spotObject = new GameObject("spot");
        spotObject.SetActive(false);
        SpawnSpot spot = spotObject.AddComponent<SpawnSpot>();
        spot.NodeIndex = node;
        spot.Direction = dir;
        spot.SpawnPosition = Maze.Nodes[node].Position;
        Enemy hunter = ((GameObject)Object.Instantiate(Resources.Load("Prefabs/Character/Enemy"))).GetComponent<Enemy>();
        Hunters.Enemies.Add(hunter);
        hunter.Init(spot);
        return hunter;
    }

    protected static AiStateEnum State(Enemy hunter)
    {
        object state = typeof(AiStateMachine).GetField("mCurrentState", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(hunter.GetComponent<AiStateMachine>());
        return ((AiState)state).StateName;
    }

    protected static string ActivePage()
    {
        return Host.Objects.Single(go => go.name.StartsWith("Page") && go.activeInHierarchy).name;
    }

    protected static bool IsActive(string name)
    {
        return Host.Objects.Any(go => go.name == name && go.activeInHierarchy);
    }
}

public class MazeTests : MazeGame
{
    // Stage 1's map (# blocked, S start), rows from the north, 15 nodes a row:
    // ###############   row 0
    // #.............#
    // #.###.###.###.#
    // #.###.###.###.#
    // #.###.##..###.#
    // #...........#.#   row 5
    // #.###.#.#.###.#
    // #.###.....###.#
    // #.#.#.#.#.###.#
    // #.............#
    // #.###.###.#.#.#   row 10
    // #.###.#.#.###.#
    // #.###.#.#.###.#
    // #S...#........#   row 13: the start is node 196
    // ###############

    [Fact]
    public void Stage1LoadsItsWallsObstaclesSpawnBoxesStartAndNodeGraph()
    {
        StartGame();

        Assert.Equal(225, Maze.Nodes.Count);
        Assert.Equal(101, Host.Objects.Count(go => go.name == "Wall"));
        Assert.Equal(225, Host.Objects.Count(go => go.name == "Floor"));
        foreach (string kind in new[] { "tree", "BOX", "2_2_space", "2_3_house", "3_3_house" })
        {
            Assert.Contains(Host.Objects, go => go.name == kind + "(Clone)" && go.transform.parent == Maze.transform);
        }
        // 101 walls, 3 trees, 2 boxes, two 2x2, one 2x3 and one 3x3 piece block their nodes.
        Assert.Equal(129, Maze.Nodes.Count(node => node.IsBlocked));

        Assert.Equal(196, Maze.StartNodeIndex);
        Assert.Equal(196, Player.CurrentNodeIndex);
        Assert.Equal(new Vector3(1, 0, -13), Player.transform.position);
        Assert.Equal(new[] { 181, 197 }, Maze.Nodes[196].AdjacentNodes.Select(node => node.Index).OrderBy(i => i));
        Assert.Equal(new[] { 65, 79, 81, 95 }, Maze.Nodes[80].AdjacentNodes.Select(node => node.Index).OrderBy(i => i));

        // Box at row 2 facing north spawns on row 1; box at row 4 facing south spawns on row 5.
        Assert.Equal(new[] { (22, MovableDirection.NORTH), (86, MovableDirection.SOUTH) },
            Maze.SpawnSpots.Select(spot => (spot.NodeIndex, spot.Direction)).OrderBy(s => s.NodeIndex));
        Assert.Equal(new Vector3(7, 0, -1), Maze.SpawnSpots.First(spot => spot.NodeIndex == 22).SpawnPosition);
        Assert.True(Maze.Nodes[37].IsBlocked);
    }

    [Fact]
    public void AStarGivesTheFirstStepOfTheShortestPathAroundWalls()
    {
        StartGame();

        Assert.Equal(MovableDirection.NORTH, PathFinder.AStar.FindNextStepNode(Maze, 136, 16));
        Assert.Equal(MovableDirection.EAST, PathFinder.AStar.FindNextStepNode(Maze, 196, 199));
        Assert.Equal(MovableDirection.SOUTH, PathFinder.AStar.FindNextStepNode(Maze, 181, 196));
        // 201 lies two nodes east of 199 behind the wall at 200: the way round starts west.
        Assert.Equal(MovableDirection.WEST, PathFinder.AStar.FindNextStepNode(Maze, 199, 201));
    }

    [Fact]
    public void AStarHasNoStepToABlockedNodeOrToTheNodeItStandsOn()
    {
        StartGame();

        Assert.Equal(MovableDirection.DIRECTION_COUNT, PathFinder.AStar.FindNextStepNode(Maze, 196, 200));
        Assert.Equal(MovableDirection.DIRECTION_COUNT, PathFinder.AStar.FindNextStepNode(Maze, 196, 196));
    }

    [Fact]
    public void AWallBetweenHunterAndPlayerBlocksSightBothWays()
    {
        StartWithoutHunters();
        Enemy near = AddHunter(199, MovableDirection.WEST);
        Enemy behindWall = AddHunter(201, MovableDirection.WEST);
        Host.Frame();

        Assert.True(near.IsTargetVisible());
        Assert.True(Player.IsEnemyVisible(near));
        Assert.False(behindWall.IsTargetVisible());
        Assert.False(Player.IsEnemyVisible(behindWall));
    }
}
