/*
 * When the start text's fade tween finishes, this removes the game-start UI. In chapter or daily
 * mode it also sets InGameManager's time-check flag.
 */
using UnityEngine;

public class UI_GameStart : BaseUIComponent
{
	void	Awake()
	{
		TweenAlpha tw = transform.Find("start_font_fx").GetComponent<TweenAlpha>();
		EventDelegate.Set( tw.onFinished,delegate(){ StartGameAfterScene(); } );
	}

	void	StartGameAfterScene()
	{
		SceneManager.instance.DeleteUIComponent( SceneManager.eCOMPONENT.GameStart);
		if((SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_CHAPTER) || (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_DAILY))
				InGameManager.instance.m_bCheckTime = true;
	}
}
