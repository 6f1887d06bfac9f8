/*
 * Declares the three item kinds that AddItem accepts.
 */
using UnityEngine;

public class ItemManager : MonoBehaviour {

	public enum ItemType {
		TREASURE,
		FREEZE_GUN,
		SPAWNING_INTERRUPTER,
	}
	

	public void AddItem(ItemType type) {

	}
}
