/*
 * Builds the playable maze from a map texture and the Maze component on the same object. Start
 * reads the chosen stage, character and controls from a StageInfo object, builds the object
 * factory and loads the stage's map, and a MAZE_RESTART event reloads the same stage. LoadMap
 * destroys the previous children and rebuilds the node grid. It then places floors, walls and
 * obstacles cell by cell and marks blocked nodes, and finally links the nodes and announces the
 * map. Both tables are keyed by the code rounded down to its tens.
 */
using UnityEngine;
using System.Collections.Generic;

public class MazeLoader : MonoBehaviour {

	private delegate GameObject CreateObject(Maze maze, int nodeIndex, Vector3 position, float eulerAngle, string prefab);
	/// <summary>
	/// Maps a stage id to a texture name under Textures/Maps. LoadMap(int) throws for an id with no
	/// entry.
	/// </summary>
	private static Dictionary<int, string> sMapFiles = new Dictionary<int, string>() {
		{1, "map1"},
		{2, "map2"},
		{3, "map3"},
		{4, "map4"},
	};

	/// <summary>
	/// Maps a group code to a prefab name under Prefabs/Map. A map code whose group is missing here
	/// throws when LoadMap reads it.
	/// </summary>
	private static Dictionary<int, string> sPrefabs = new Dictionary<int, string> () {
		{ MazeData.TREE_N, "tree" },
		{ MazeData.BOX_N, "BOX" },
		{ MazeData.HOUSE_22N, "2_2_space"},	// 100
		{ MazeData.HOUSE_23N, "2_3_house" },
		{ MazeData.HOUSE_33N, "3_3_house" },
		{ MazeData.TREE_11N, "1_1_tree" },	// 130
		{ MazeData.TREE_22N, "2_2_tree" },
		{ MazeData.TREE_23N, "2_3_tree" },
		{ MazeData.GREEN_HOUSE_33N, "3_3_Greenhouse"} ,
		{ MazeData.ITEM_TREASURE, "1_1_treasure"},
	};

	/// <summary>
	/// The stage that Reload loads and that is copied into Maze.StageId, which picks the tile
	/// style. It stays 1 until Start reads a StageInfo object.
	/// </summary>
	private int mStage = 1;
	private Dictionary<int, CreateObject> mObjectFactory;

	void Start () {
		GameManager.Instance.SetFov ();
		// The factory has to exist before LoadMap below reads any obstacle code.
		InitHouseFactory ();
		GameManager.Instance.RegisterEvent (GameEvent.MAZE_RESTART, this, Reload);
		
		GameObject go = GameObject.Find ("StageInfo");
		// Without a StageInfo object, no player or map is loaded here.
		if (go) {
			StageInfo stageInfo = go.GetComponent<StageInfo> ();
			mStage = stageInfo.SelectedStage;
			LoadPlayer (stageInfo);
			LoadMap (mStage);
			GameManager.Instance.ControlSetting = stageInfo.SelectedControl;
			if (stageInfo.SelectedControl == StageInfo.ControlSetting.BUTTON) {
				UIManager.Instance.ShowPanel ("PanelMazeControlOld", "AnchorBottom");
			}else {
				UIManager.Instance.ShowPanel ("PanelMazeControlNew", "AnchorBottom");
			}
		}
	}

	private void LoadPlayer(StageInfo info) {
		Instantiate(Resources.Load("Prefabs/Character/" + (info.IsMaleChosen ? "Male" : "Female")));
	}
	
	void OnDestroy() {
		GameManager.Instance.UnRegisterEvent (GameEvent.MAZE_RESTART, this);
	}
	
	private void Reload() {
		LoadMap (mStage);
	}
	
	private void NextStage() {
		mStage++;
		// Counting past GameDefine.TOTAL_STAGE_COUNT wraps back to stage 1.
		if (mStage > GameDefine.TOTAL_STAGE_COUNT) {
			mStage = 1;
		}
		LoadMap (mStage);
	}

	public void LoadMapTest(int mapId) {
		// Loads a texture named "Map" plus the id without changing mStage, so the style still
		// follows the current stage.
		LoadMap ("Map" + mapId);
	}

	public void LoadMap(int mapId) {
		string mapName = sMapFiles [mapId];
		LoadMap (mapName);
	}

	/// <summary>
	/// The Destroy calls in ClearMap take effect at the end of the frame, so the old map's objects
	/// still exist while this one is built.
	/// </summary>
	public void LoadMap(string mapName) {
		// remove map
		ClearMap ();
		
		int nodeIndex = 0;
		Maze maze = GetComponent<Maze> ();
		maze.Clear ();
		// StageId has to be set before Style is read in the switch below.
		maze.StageId = mStage;
		
		GameObject mazeWallResource = null;
		GameObject mazeFloorResource = null; 
		
		switch(maze.Style) {
		case Maze.MazeStyle.RUN_FOR_MONEY:
			mazeWallResource = Resources.Load ("Prefabs/Map/Wall_Snow") as GameObject;
			mazeFloorResource = Resources.Load ("Prefabs/Map/Floor_Snow") as GameObject;
			break;
		case Maze.MazeStyle.DESERT:
			mazeWallResource = Resources.Load ("Prefabs/Map/Wall_Desert") as GameObject;
			mazeFloorResource = Resources.Load ("Prefabs/Map/Floor_Desert") as GameObject;
			break;
		case Maze.MazeStyle.FOREST:
			mazeWallResource = Resources.Load ("Prefabs/Map/Wall_Forest") as GameObject;
			mazeFloorResource = Resources.Load ("Prefabs/Map/Floor_Forest") as GameObject;
			break;
		case Maze.MazeStyle.CONCRETE:
			mazeWallResource = Resources.Load ("Prefabs/Map/Wall_Concrete") as GameObject;
			mazeFloorResource = Resources.Load ("Prefabs/Map/Floor_Concrete") as GameObject;
			break;
		}

		GameObject topViewWallResource = Resources.Load ("Prefabs/Map/TopViewWall") as GameObject;
		GameObject topViewFloorResource = Resources.Load ("Prefabs/Map/TopViewFloor") as GameObject;
		
		GameObject wall = null;
		GameObject floor = null;
		GameObject topViewWall = null;
		GameObject topViewFloor = null;
		Vector3 position = Vector3.zero;
		
		// The texture's size sets the grid size, and InitNodes adds every cell as an open node
		// before any blocking.
		Texture2D mapFile = (Texture2D)Resources.Load ("Textures/Maps/" + mapName);
		
		maze.MazeWidth = mapFile.width;
		maze.MazeHeight = mapFile.height;
		InitNodes (maze, mapFile.width, mapFile.height);
		
		Maze.Node node = null;
		for (int i = 0; i < mapFile.height; i++) {
			for(int j = 0; j < mapFile.width; j++) {
				// The alpha scaled to 0-255 and rounded is the MazeData code, for example alpha
				// 0.2353 gives 60. GetPixel counts y from the bottom, so the bottom pixel row
				// becomes node row 0 at z = 0, and each higher row sits one unit further along -z.
				int mapCode = (int)Mathf.Round (mapFile.GetPixel (j, i).a * 255);
				
				// ground floor
				floor = Object.Instantiate (mazeFloorResource) as GameObject;
				// A floor tile sits one unit below node height under every cell, walls included.
				floor.transform.localPosition = new Vector3 (j, -1, -i);
				floor.transform.parent = transform;
				floor.name = "Floor";
				
				topViewFloor = Object.Instantiate (topViewFloorResource) as GameObject;
				topViewFloor.transform.localPosition = new Vector3(j, -1, -i);
				topViewFloor.transform.parent = transform;
				topViewFloor.name = "TopViewFloor";
				
				position = new Vector3 (j, 0, -i);
				node = maze.Nodes[nodeIndex];

				if (mapCode >= MazeData.TREE_N) {
					// obstacle
					if (!node.IsBlocked) {
						// For code 112 this gives group 110 and a rotation of 2 * 90 = 180
						// degrees.
						int prefabId = (mapCode / 10) * 10;
						string prefab = sPrefabs [prefabId];
						GameObject obstacle = mObjectFactory [prefabId] (maze, nodeIndex, position, 90 * (mapCode % 10), prefab);
						// Every created object, items included, gets the Obstacle layer and a
						// BoxCollider.
						obstacle.layer = LayerMask.NameToLayer ("Obstacle");
						obstacle.AddComponent<BoxCollider>();
					}
					
				} else if (mapCode == MazeData.WALL){
					// wall
					wall = (GameObject)Object.Instantiate (mazeWallResource);
					wall.transform.localPosition = position;
					wall.transform.parent = transform;
					wall.name = "Wall";
					wall.layer = LayerMask.NameToLayer("Obstacle");
					wall.AddComponent<BoxCollider>();
					node.IsBlocked = true;
				} else if (mapCode == MazeData.START) {
					// With no START pixel, the start stays at node 0 from Maze.Clear. With
					// several, the last one scanned wins.
					maze.StartNodeIndex = nodeIndex;
				}
				
				// Checked after the branches, so an anchor blocked by its creator and cells
				// blocked by an earlier anchor also get a top-view wall. Item cells stay open and
				// get none.
				if (node.IsBlocked) {
					topViewWall = (GameObject)Object.Instantiate(topViewWallResource);
					topViewWall.transform.localPosition = position;
					topViewWall.transform.parent = transform;
					topViewWall.name = "TopViewWall";
				}
				
				nodeIndex++;
			}
		}
		
		// Runs only after the whole scan, because blocking from multi-cell objects has to be final
		// before nodes are linked and the movable list is filtered.
		maze.InitMazeData ();
		
		GameManager.Instance.SendMessage (GameEvent.CHARACTER_INIT_POSITION);
		GameManager.Instance.SendMessage (GameEvent.PRE_GAME_SHOW);
		UIManager.Instance.ShowPanel ("PanelInGameInfo", "AnchorTop");
	}
	
	private void InitNodes(Maze maze, int width, int height) {
		int nodeIndex = 0;
		Vector3 position = Vector3.zero;
		for (int i = 0; i < height; i++) {
			for(int j = 0; j < width; j++) {
				position = new Vector3 (j, 0, -i);
				maze.AddNode(nodeIndex, position, false);
				nodeIndex++;
			}
		}
	}
	
	private GameObject CreateTree(Maze maze, int nodeIndex, Vector3 position, float eulerAngle, string prefab) {
		GameObject obstacle = Object.Instantiate (Resources.Load ("Prefabs/Map/" + prefab )) as GameObject;
		position.y = -0.5f;
		maze.Nodes [nodeIndex].IsBlocked = true;
		obstacle.transform.localPosition = position;
		obstacle.transform.parent = transform;
		obstacle.transform.Rotate (Vector3.up, eulerAngle, Space.World);
		
		return obstacle;
	}
	
	private GameObject CreateBox(Maze maze, int nodeIndex, Vector3 position, float eulerAngle, string prefab) {
		GameObject obstacle = Object.Instantiate (Resources.Load ("Prefabs/Map/" + prefab)) as GameObject;
		position.y = -0.5f;
		maze.Nodes [nodeIndex].IsBlocked = true;
		obstacle.transform.localPosition = position;
		obstacle.transform.parent = transform;
		obstacle.transform.Rotate (Vector3.up, eulerAngle, Space.World);
		
		// The prefab has to carry a SpawnSpot component, or the next line throws.
		SpawnSpot spawnSpot = obstacle.GetComponent<SpawnSpot>();
		// The ones digit of the map code becomes the MovableDirection value. The spawn node is the
		// neighbour in that direction, using the same offsets as Maze.IsWalkable, so with width 10
		// a box at node 23 facing SOUTH spawns at node 33.
		spawnSpot.Direction = (MovableDirection)(int)Mathf.Round(eulerAngle/90);
		
		switch (spawnSpot.Direction) {
		case MovableDirection.NORTH:
			spawnSpot.NodeIndex = nodeIndex - maze.MazeWidth;
			break;
		case MovableDirection.EAST:
			spawnSpot.NodeIndex = nodeIndex + 1;
			break;
		case MovableDirection.SOUTH:
			spawnSpot.NodeIndex = nodeIndex + maze.MazeWidth;
			break;
		case MovableDirection.WEST:
			spawnSpot.NodeIndex = nodeIndex - 1;
			break;
		default:
			break;
		}
		// One unit along the rotated box's forward axis, then moved to node height 0.
		spawnSpot.SpawnPosition = position + obstacle.transform.forward;
		spawnSpot.SpawnPosition.y = 0;
		maze.SpawnSpots.Add (spawnSpot);
		
		return obstacle;
	}
	
	private GameObject Create22Space(Maze maze, int nodeIndex, Vector3 position, float eulerAngle, string prefab) {
		GameObject obstacle = Object.Instantiate (Resources.Load ("Prefabs/Map/" + prefab)) as GameObject;
		// The half-unit offsets put the pivot at the centre of the 2x2 block. With width 10,
		// anchor 7 blocks nodes 7, 8, 17 and 18. An anchor in the last column spills into the next
		// row, and one in the last row throws.
		position.x += 0.5f;
		position.y = -0.5f;
		position.z -= 0.5f;
		maze.Nodes [nodeIndex].IsBlocked = true;
		maze.Nodes [nodeIndex + 1].IsBlocked = true;
		maze.Nodes [nodeIndex + maze.MazeWidth].IsBlocked = true;
		maze.Nodes [nodeIndex + maze.MazeWidth + 1].IsBlocked = true;
		obstacle.transform.localPosition = position;
		obstacle.transform.parent = transform;
		obstacle.transform.Rotate (Vector3.up, eulerAngle, Space.World);
		
		return obstacle;
	}
	
	private GameObject Create23House(Maze maze, int nodeIndex, Vector3 position, float eulerAngle, string prefab) {
		GameObject obstacle = Object.Instantiate (Resources.Load ("Prefabs/Map/" + prefab)) as GameObject;
		
		// Only 0 and 180 degrees give a 3-wide, 2-deep footprint. 90 and 270 give 2 wide and 3
		// deep, with the centre offsets swapped to match.
		if (Mathf.Round(eulerAngle) == 0 || Mathf.Round(eulerAngle) == 180) {
			position.x ++;
			position.y = -0.5f;
			position.z -= 0.5f;
			maze.Nodes [nodeIndex].IsBlocked = true;
			maze.Nodes [nodeIndex + 1].IsBlocked = true;
			maze.Nodes [nodeIndex + 2].IsBlocked = true;
			maze.Nodes [nodeIndex + maze.MazeWidth].IsBlocked = true;
			maze.Nodes [nodeIndex + maze.MazeWidth + 1].IsBlocked = true;
			maze.Nodes [nodeIndex + maze.MazeWidth + 2].IsBlocked = true;
		} else {
			position.x += 0.5f;
			position.y = -0.5f;
			position.z--;
			maze.Nodes [nodeIndex].IsBlocked = true;
			maze.Nodes [nodeIndex + 1].IsBlocked = true;
			maze.Nodes [nodeIndex + maze.MazeWidth].IsBlocked = true;
			maze.Nodes [nodeIndex + maze.MazeWidth + 1].IsBlocked = true;
			maze.Nodes [nodeIndex + maze.MazeWidth * 2].IsBlocked = true;
			maze.Nodes [nodeIndex + maze.MazeWidth * 2 + 1].IsBlocked = true;
		}
		obstacle.transform.localPosition = position;
		obstacle.transform.parent = transform;
		obstacle.transform.Rotate (Vector3.up, eulerAngle, Space.World);
		
		return obstacle;
	}
	
	private GameObject Create33House(Maze maze, int nodeIndex, Vector3 position, float eulerAngle, string prefab) {
		GameObject obstacle = Object.Instantiate (Resources.Load ("Prefabs/Map/" + prefab)) as GameObject;
		// One unit in x and -z puts the pivot on the middle cell of the 3x3 footprint that starts
		// at the anchor.
		position.x ++;
		position.y = -0.5f;
		position.z--;
		maze.Nodes [nodeIndex].IsBlocked = true;
		maze.Nodes [nodeIndex + 1].IsBlocked = true;
		maze.Nodes [nodeIndex + 2].IsBlocked = true;
		maze.Nodes [nodeIndex + maze.MazeWidth].IsBlocked = true;
		maze.Nodes [nodeIndex + maze.MazeWidth + 1].IsBlocked = true;
		maze.Nodes [nodeIndex + maze.MazeWidth + 2].IsBlocked = true;
		maze.Nodes [nodeIndex + maze.MazeWidth * 2].IsBlocked = true;
		maze.Nodes [nodeIndex + maze.MazeWidth * 2 + 1].IsBlocked = true;
		maze.Nodes [nodeIndex + maze.MazeWidth * 2 + 2].IsBlocked = true;
		obstacle.transform.localPosition = position;
		obstacle.transform.parent = transform;
		obstacle.transform.Rotate (Vector3.up, eulerAngle, Space.World);
		
		return obstacle;
	}

	private GameObject CreateItem(Maze maze, int nodeIndex, Vector3 position, float eulerAngle, string prefab) {
		// Items neither block their node nor apply the rotation from the map code.
		GameObject item = Object.Instantiate (Resources.Load ("Prefabs/Map/" + prefab)) as GameObject;
		position.y = -0.5f;
		item.transform.localPosition = position;
		item.transform.parent = transform;
		return item;
	}

	private void InitHouseFactory() {
		mObjectFactory = new Dictionary<int, CreateObject> ();
		// LoadMap reads this table and sPrefabs with the same group code, so a group needs an
		// entry in each.
		mObjectFactory.Add (MazeData.TREE_N, CreateTree);
		mObjectFactory.Add (MazeData.BOX_N, CreateBox);
		mObjectFactory.Add (MazeData.HOUSE_22N, Create22Space);
		mObjectFactory.Add (MazeData.HOUSE_23N, Create23House);
		mObjectFactory.Add (MazeData.HOUSE_33N, Create33House);
		mObjectFactory.Add (MazeData.TREE_11N, CreateTree);
		mObjectFactory.Add (MazeData.TREE_22N, Create22Space);
		mObjectFactory.Add (MazeData.TREE_23N, Create23House);
		mObjectFactory.Add (MazeData.GREEN_HOUSE_33N, Create33House);
		mObjectFactory.Add (MazeData.ITEM_TREASURE, CreateItem);
		mObjectFactory.Add (MazeData.ITEM_FREEZE_GUN, CreateItem);
		mObjectFactory.Add (MazeData.ITEM_SPAWNING_INTERRUPTER, CreateItem);
	}
	
	private void ClearMap() {
		// Removes every child, which covers all floors, walls and obstacles from the previous
		// load.
		foreach (Transform child in transform) {
			Destroy(child.gameObject);
		}
	}
}
