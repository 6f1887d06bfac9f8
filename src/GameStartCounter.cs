/*
 * Runs a pre-game countdown. StartCounting shows the object with every child UISprite hidden, then
 * after a 0.1 second timer plays the countdown music and this object's animation. ShowN and
 * ShowStart each unhide and play one named child, and CountingDone hides the counter and calls
 * GameManager.GameStart. Handlers registered with GameManager freeze and resume the animation on
 * pause and end the countdown on a maze restart, and OnDestroy removes the same three
 * registrations.
 */
using UnityEngine;

public class GameStartCounter : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GameManager.Instance.RegisterEvent (GameEvent.MAZE_RESTART, this, Stop);
		GameManager.Instance.RegisterEvent (GameEvent.PAUSE_SHOW, this, Pause);
		GameManager.Instance.RegisterEvent (GameEvent.PAUSE_HIDE, this, Resume);
	}
	
	void OnDestroy() {
		GameManager.Instance.UnRegisterEvent (GameEvent.MAZE_RESTART, this);
		GameManager.Instance.UnRegisterEvent (GameEvent.PAUSE_SHOW, this);
		GameManager.Instance.UnRegisterEvent (GameEvent.PAUSE_HIDE, this);
	}

	private void Resume() {
		// Only the states of this object's own Animation component are changed, back to normal
		// speed 1.
		foreach(AnimationState state in animation) {
			state.speed = 1f;
		}
	}

	private void Pause() {
		// Speed 0 freezes each state at its current time instead of stopping it, so Resume
		// continues from the same frame.
		foreach(AnimationState state in animation) {
			state.speed = 0f;
		}
	}

	private void Stop() {
		// Hides the object and stops and disables the animation, so StartCounting has to enable
		// the animation again before playing it.
		gameObject.SetActive (false);
		animation.Stop ();
		animation.enabled = false;
	}

	public void StartCounting() {
		gameObject.SetActive (true);
		
		// Every digit starts hidden, and each ShowN call re-enables the sprite of its own child,
		// so the numbers appear one at a time.
		foreach (UISprite sprite in GetComponentsInChildren<UISprite> ()) {
			sprite.enabled = false;
		}
		
		AlarmTimer.GetTimer (gameObject).StartTimer (0.1f, () => {
			AudioPlayer.Instance.PlayMusic("countdown", false);
			animation.enabled = true;
			animation.Play ();
		});
	}

	private void Show1() {
		Animation ani = transform.FindChild("number01").animation;
		ani.GetComponent<UISprite>().enabled = true;
		ani.enabled = true;
		ani.Play ();
	}
	private void Show2() {
		Animation ani = transform.FindChild("number02").animation;
		ani.GetComponent<UISprite>().enabled = true;
		ani.enabled = true;
		ani.Play ();
	}
	private void Show3() {
		Animation ani = transform.FindChild("number03").animation;
		ani.GetComponent<UISprite>().enabled = true;
		ani.enabled = true;
		ani.Play ();
	}
	private void Show4() {
		Animation ani = transform.FindChild("number04").animation;
		ani.GetComponent<UISprite>().enabled = true;
		ani.enabled = true;
		ani.Play ();
	}
	private void Show5() {
		Animation ani = transform.FindChild("number05").animation;
		ani.GetComponent<UISprite>().enabled = true;
		ani.enabled = true;
		ani.Play ();
	}
	private void Show6() {
		Animation ani = transform.FindChild("number06").animation;
		ani.GetComponent<UISprite>().enabled = true;
		ani.enabled = true;
		ani.Play ();
	}
	private void Show7() {
		Animation ani = transform.FindChild("number07").animation;
		ani.GetComponent<UISprite>().enabled = true;
		ani.enabled = true;
		ani.Play ();
	}
	private void Show8() {
		Animation ani = transform.FindChild("number08").animation;
		ani.GetComponent<UISprite>().enabled = true;
		ani.enabled = true;
		ani.Play ();
	}
	private void Show9() {
		Animation ani = transform.FindChild("number09").animation;
		ani.GetComponent<UISprite>().enabled = true;
		ani.enabled = true;
		ani.Play ();
	}
	private void Show10() {
		Animation ani = transform.FindChild("number10").animation;
		ani.GetComponent<UISprite>().enabled = true;
		ani.enabled = true;
		ani.Play ();
	}
	
	private void ShowStart() {
		Animation ani = transform.FindChild("number_start").animation;
		ani.GetComponent<UISprite>().enabled = true;
		ani.enabled = true;
		ani.Play ();
	}

	private void CountingDone() {
		// Hides the counter through the same path as a restart before the game is started.
		Stop ();
		GameManager.Instance.GameStart ();
	}
}
