/*
 * Holds a maze as a flat list of grid nodes in row-major order, so a node's index is row *
 * MazeWidth + column and north is index - MazeWidth. A loader calls Clear, sets MazeWidth, adds
 * nodes with AddNode, marks blocked cells and then calls InitMazeData, which drops blocked nodes
 * from the movable list and links each open node to its open neighbours. IsWalkable and
 * GetRandomMovableNode answer movement and spawning queries against that state.
 */
using UnityEngine;
using System.Collections.Generic;

public class Maze : MonoBehaviour {

	public class Node {
		public Node(int index, Vector3 position, bool isBlocked) {
			Index = index;
			Position = position;
			IsBlocked = isBlocked;
			AdjacentNodes = new List<Node> ();
		}
		
		public int Index { get; private set; }
		public Vector3 Position { get; private set; }
		public bool IsBlocked { get; set; }
		
		public int GValue { get; set; }
		public int HValue { get; set; }
		public int FValue { get; set; }
		
		public Node ParentNode { get; set; }
		public List<Node> AdjacentNodes { get; private set; }

		public void AddAdjacentNode(Node node) {
			// The check keeps links unique. InitMazeData tests each pair from both ends, so every
			// open pair ends up linked both ways exactly once.
			if (!AdjacentNodes.Contains(node)) {
				AdjacentNodes.Add (node);
			}
		}
	}

	public enum MazeStyle {
		RUN_FOR_MONEY, FOREST, DESERT, CONCRETE,
	}

	public int StageId { get; set; }
	public int MazeWidth { get; set; }
	public int MazeHeight { get; set; }
	public int StartNodeIndex { get; set; }
	public Node StartNode { get { return Nodes[StartNodeIndex]; } }
	public int GoalNodeIndex { get; set; }
	public Node GoalNode { get { return Nodes[GoalNodeIndex]; } }
	public List<Node> Nodes { get; private set; }
	/// <summary>
	/// Integer division pairs the stages: StageId 1 or 2 gives 0 (RUN_FOR_MONEY), 3 or 4 gives
	/// FOREST, and 7 or 8 gives CONCRETE.
	/// </summary>
	public MazeStyle Style { get { return (MazeStyle)((StageId-1)/2); } }
	public List<SpawnSpot> SpawnSpots { get { return mSpawnSpots; } }
	
	private List<Node> mMovableNodes;
	private List<SpawnSpot> mSpawnSpots;
	
	void Awake() {
		Nodes = new List<Node> ();
		mMovableNodes = new List<Node> ();
		mSpawnSpots = new List<SpawnSpot> ();
	}
	
	public void Clear() {
		MazeWidth = 0;
		StartNodeIndex = 0;
		GoalNodeIndex = 0;
		Nodes.Clear ();
		mMovableNodes.Clear ();
		mSpawnSpots.Clear ();
	}
	
	public void AddNode(int index, Vector3 position, bool isBlocked) {
		Node node = new Node (index, position, isBlocked);
		Nodes.Add (node);
		if (!isBlocked) {
			mMovableNodes.Add(node);
		}
	}

	public void AddConnection(int nodeX, int nodeY) {
		Nodes[nodeX].AddAdjacentNode (Nodes [nodeY]);
	}

	public void InitMazeData() {
		// The loader adds every node open and blocks walls and obstacles afterwards.
		mMovableNodes.RemoveAll (node => node.IsBlocked);
		for (int i = 0; i < Nodes.Count; i++) {
			if (Nodes[i].IsBlocked) {
				continue;
			}
			
			if (IsConnected(i, i - MazeWidth)) {
				AddConnection(i, i - MazeWidth);
			}
			if (IsConnected(i, i - 1)) {
				AddConnection(i, i - 1);
			}
			if (IsConnected(i, i + 1)) {
				AddConnection(i, i + 1);
			}
			if (IsConnected(i, i + MazeWidth)) {
				AddConnection(i, i + MazeWidth);
			}
		}
	}
	
	public void SearchPath(int currentPosition) {
		PathFinder.SearchAllPaths.Search (this);
	}
	
	private bool IsConnected(int nodeA, int nodeB) {
		// With width 5, node 4 (row 0, column 4) and node 5 (row 1, column 0) share neither a row
		// nor a column, so moving east from 4 fails instead of wrapping. Nodes[nodeB] is read only
		// after the range test passes. A MazeWidth of 0, as left by Clear, makes the divisions
		// throw.
		bool isInValidRange = nodeB >= 0 && nodeB < Nodes.Count;
		bool isInTheSameColOrRow = (nodeA / MazeWidth == nodeB / MazeWidth || nodeA % MazeWidth == nodeB % MazeWidth);
		return isInValidRange && isInTheSameColOrRow && !Nodes [nodeB].IsBlocked;
	}

	public bool IsWalkable(MovableDirection direction, int currentPosition, out int destination) {
		switch (direction) {
		case MovableDirection.NORTH:
			destination = currentPosition - MazeWidth;
			return IsConnected(currentPosition, destination);
			
		case MovableDirection.EAST:
			destination = currentPosition + 1;
			return IsConnected(currentPosition, destination);
			
		case MovableDirection.SOUTH:
			destination = currentPosition + MazeWidth;
			return IsConnected(currentPosition, destination);
			
		case MovableDirection.WEST:
			destination = currentPosition - 1;
			return IsConnected(currentPosition, destination);
			
		default:
			destination = 0;
			return false;
		}
	}
	
	public int GetRandomMovableNode() {
		// Random.Range with ints excludes the upper bound, so any listed node can be picked. An
		// empty list throws on the next line.
		int index = Random.Range (0, mMovableNodes.Count);
		return mMovableNodes[index].Index;
	}
}
