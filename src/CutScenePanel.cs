/*
 * Plays the in-game cut scenes in response to GameManager events: a short sliding warning when an
 * enemy spawns, and a full image for a win or a loss that, after two seconds, ends the game. The
 * panel registers its handlers in Awake and removes them in OnDestroy, so every handler runs from
 * GameManager's queued delivery in LateUpdate. The spawn warning chains three tweens through
 * NGUI's callWhenFinished, which names the next private method as a string, so renaming
 * SpawnCutSceneStay, SpawnCutSceneBack or SpawnCutSceneFinished breaks the chain. MAZE_RESTART
 * hides the panel whatever it is showing.
 */
using System;
using UnityEngine;

public class CutScenePanel : UIBasePanel
{
    private const float CUT_SCENE_SPAWN_LENGTH = 1.0f;
    /// <summary>
    /// Seconds the win or lose image stays up before GameOver is called.
    /// </summary>
    private const float CUT_SCENE_LENGTH = 2.0f;

    public UISprite CutSceneSprite;
    public GameObject SmallCutSceneSprite;

    void Awake()
    {
        GameManager.Instance.RegisterEvent(GameEvent.CUT_SCENE_ENEMY_SPAWN, this, SpawnCutScene);
        GameManager.Instance.RegisterEvent(GameEvent.CUT_SCENE_WIN, this, WinCutScene);
        GameManager.Instance.RegisterEvent(GameEvent.CUT_SCENE_LOSE, this, LoseCutScene);
        GameManager.Instance.RegisterEvent(GameEvent.MAZE_RESTART, this, Hide);
    }

    void OnDestroy()
    {
        GameManager.Instance.UnRegisterEvent(GameEvent.CUT_SCENE_ENEMY_SPAWN, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.CUT_SCENE_WIN, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.CUT_SCENE_LOSE, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.MAZE_RESTART, this);
    }

    protected override void OnShow(object data)
    {
        // Showing the panel through UIManager leaves it inactive; only one of the cut scene events
        // turns it on.
        gameObject.SetActive(false);
    }

    private void SpawnCutScene()
    {
        AudioPlayer.Instance.PlayAudio("warning");
        gameObject.SetActive(true);
        CutSceneSprite.enabled = false;
        SmallCutSceneSprite.SetActive(true);
        // First stage: slides the small sprite to x = -240 in 0.1 s.
        TweenPosition tween = TweenPosition.Begin(SmallCutSceneSprite, 0.1f, new Vector3(-240, 0, 0));
        tween.method = UITweener.Method.EaseOut;
        tween.eventReceiver = gameObject;
        tween.callWhenFinished = "SpawnCutSceneStay";


        // The hunter tutorial appears only while that page is still unread.
        if (!TutorialPage.IsRead((int)TutorialPage.PAGE.HUNTER_RELEASED))
        {
            TutorialPage.TutorialData tutorialData = new TutorialPage.TutorialData();
            tutorialData.Index = (int)TutorialPage.PAGE.HUNTER_RELEASED;
            UIManager.Instance.ShowPanel("TutorialPage", "AnchorCenter", tutorialData);
        }
    }

    private void SpawnCutSceneStay()
    {
        // Tweens to the position the sprite already holds, so for 0.8 s it stays still; this stage
        // acts only as a delay before sliding back.
        TweenPosition tween = TweenPosition.Begin(SmallCutSceneSprite, 0.8f, new Vector3(-240, 0, 0));
        tween.method = UITweener.Method.EaseIn;
        tween.eventReceiver = gameObject;
        tween.callWhenFinished = "SpawnCutSceneBack"; 
    }

    private void SpawnCutSceneBack()
    {
        // Final stage: returns the sprite to the origin in 0.1 s.
        TweenPosition tween = TweenPosition.Begin(SmallCutSceneSprite, 0.1f, new Vector3(0, 0, 0));
        tween.method = UITweener.Method.EaseIn;
        tween.eventReceiver = gameObject;
        tween.callWhenFinished = "SpawnCutSceneFinished";
    }

    private void SpawnCutSceneFinished()
    {
        Hide();
        // Listeners learn the warning is over only after all three tweens have finished.
        GameManager.Instance.SendMessage(GameEvent.CUT_SCENE_ENEMY_SPAWN_HIDE);
    }

    private void WinCutScene()
    {
        AudioPlayer.Instance.PlayAudio("result_success");
        gameObject.SetActive(true);
        CutSceneSprite.enabled = true;
        SmallCutSceneSprite.SetActive(false);
        // The sprite variant follows the character's IsMale flag.
        CutSceneSprite.spriteName = GameManager.Instance.Character.IsMale ? "YouWin" : "YouWin_2";
        AlarmTimer timer = AlarmTimer.GetTimer(gameObject);
        timer.StartTimer(CUT_SCENE_LENGTH, () =>
        {
            Hide();
            // GameOver queues GAME_STOP before CUT_SCENE_WIN_HIDE is queued, so listeners receive
            // them in that order.
            GameManager.Instance.GameOver(true);
            GameManager.Instance.SendMessage(GameEvent.CUT_SCENE_WIN_HIDE);
        });
    }

    private void LoseCutScene()
    {
        AudioPlayer.Instance.PlayAudio("arrested");
        gameObject.SetActive(true);
        CutSceneSprite.enabled = true;
        SmallCutSceneSprite.SetActive(false);
        CutSceneSprite.spriteName = GameManager.Instance.Character.IsMale ? "arrested" : "arrested_2";

        AlarmTimer timer = AlarmTimer.GetTimer(gameObject);
        timer.StartTimer(CUT_SCENE_LENGTH, () =>
        {
            Hide();
			GameManager.Instance.GameOver(false);
            GameManager.Instance.SendMessage(GameEvent.CUT_SCENE_LOSE_HIDE);
        });
    }
}
