using UnityEngine;

public class ItemTreasure : MonoBehaviour {

	private const int REWARD = 50000;
	public Animator TreasureAnimator;

	// Update is called once per frame
	void Update () {

	}
}
