/*
 * String constants holding the names of UI pages and panels, each a plain name with no path, so
 * code that looks up a panel can refer to it by constant instead of by literal.
 */
using UnityEngine;

public class UIPanelName {

    public const string CHARACTER_SELECT = "CharacterSelectPage";
    public const string UNLOCK_STAGE = "UnlockStagePage";
    public const string RULE = "RulePage";
    public const string CREDIT = "CreditPage";
    public const string TV = "TvPage";
    public const string SHOP = "ShopPage";

    /// <summary>
    /// This group mixes Page and Panel names; result and in-game info each have a whole-panel name
    /// plus top, bottom, center or right parts, and the two controller names differ only by New and
    /// Old.
    /// </summary>
    public const string LOCAL_RANKING = "PanelLocalRanking";
    public const string TUTORIAL = "TutorialPage";
    public const string RATE = "RatePage";
    public const string PAUSE = "PausePanel";
    public const string CUT_SCENE = "PanelCutScene";
    public const string RESULT = "PanelResult";
    public const string RESULT_TOP = "PanelResultTop";
    public const string RESULT_BOTTOM = "PanelResultBottom";
    public const string GAME_INFO = "PanelInGameInfo";
    public const string GAME_INFO_CENTER = "PanelInGameInfoCenter";
    public const string GAME_INFO_BOTTOM = "PanelInGameInfoBottom";
    public const string GAME_INFO_TOP_RIGHT = "PanelInGameInfoTopRight";
    public const string CONTROLLER_NEW = "PanelMazeControlNew";
    public const string CONTROLLER_OLD = "PanelMazeControlOld";
	
}
