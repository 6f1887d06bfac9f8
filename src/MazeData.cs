/*
 * Map codes read from each pixel's alpha in a map texture. For codes of 60 and up, the tens give
 * the object group and the ones digit, 0 to 3, gives a quarter-turn rotation, so 121 is group 120
 * turned 90 degrees.
 */
using UnityEngine;

public class MazeData {

	// ground map_____________
	public const int EMPTY = 0;
	/// <summary>
	/// Turns its cell into a wall and a blocked node. Codes below 60 other than this and START
	/// leave plain floor.
	/// </summary>
	public const int WALL = 20;
	public const int START = 50;
	
	// obstacle_______________
	// Tree
	public const int TREE_N = 60;
	public const int TREE_E = 61;
	public const int TREE_S = 62;
	public const int TREE_W = 63;
	// Box
	public const int BOX_N = 70;
	public const int BOX_E = 71;
	public const int BOX_S = 72;
	public const int BOX_W = 73;
	
	// house__________________
	// house 2*2 space
	public const int HOUSE_22N = 100;
	public const int HOUSE_22E = 101;
	public const int HOUSE_22S = 102;
	public const int HOUSE_22W = 103;
	// house 2*3
	public const int HOUSE_23N = 110;
	public const int HOUSE_23E = 111;
	public const int HOUSE_23S = 112;
	public const int HOUSE_23W = 113;
	// house 3*3
	public const int HOUSE_33N = 120;
	public const int HOUSE_33E = 121;
	public const int HOUSE_33S = 122;
	public const int HOUSE_33W = 123;


	// obstacle 1*1 block_______
	// Tree
	public const int TREE_11N = 130;
	public const int TREE_11E = 131;
	public const int TREE_11S = 132;
	public const int TREE_11W = 133;
	
	// 2*2 space
	public const int TREE_22N = 140;
	public const int TREE_22E = 141;
	public const int TREE_22S = 142;
	public const int TREE_22W = 143;
	// 2*3
	public const int TREE_23N = 150;
	public const int TREE_23E = 151;
	public const int TREE_23S = 152;
	public const int TREE_23W = 153;

	
	public const int GREEN_HOUSE_33N = 160;
	public const int GREEN_HOUSE_33E = 161;
	public const int GREEN_HOUSE_33S = 162;
	public const int GREEN_HOUSE_33W = 163;

	/// <summary>
	/// All three round down to group 170, so they share its prefab and its creator.
	/// </summary>
	public const int ITEM_TREASURE = 170;
	public const int ITEM_FREEZE_GUN = 171;
	public const int ITEM_SPAWNING_INTERRUPTER = 172;
}
