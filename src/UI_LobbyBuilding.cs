/*
 * Wraps one lobby building button. Init caches its button, scale tween and outline sprite, and
 * SetState switches the outline highlight. Init must run before SetState or any property is used,
 * because all of them read the cached components.
 */
using UnityEngine ;

public class UI_LobbyBuilding : MonoBehaviour {

	public enum eSTATE
	{
		PRESSED,
		UNPRESSED,
		NONE,
	};

	private eSTATE m_state = eSTATE.NONE;

	private UIButton m_button;
	private TweenScale m_tweenScale;

	private UISprite m_sprite;
	private TweenAlpha m_tweenAlpha;

	public void Init(EventDelegate.Callback callBack)
	{
		m_button = transform.GetComponent<UIButton>();

		m_tweenScale = transform.GetComponent<TweenScale>();

		m_sprite = transform.Find("Sp_BuildingOutline").GetComponent<UISprite>();
		m_tweenAlpha = transform.Find("Sp_BuildingOutline").GetComponent<TweenAlpha>();

		EventDelegate.Set(m_button.onClick, callBack);
	}

	public void SetState(UI_Lobby scene, eSTATE eState)
	{
		// Repeating the current state does nothing, so Update can call this every frame without
		// resetting the tweens.
		if (m_state != eState)
		{
			m_state = eState;
			switch(eState)
			{
			case eSTATE.PRESSED:
				// Stops all coroutines on the given scene, which halts its building pulse, and
				// shows the outline fully opaque.
				scene.StopAllCoroutines();
				m_tweenAlpha.enabled = false;
				m_sprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				break;

			case eSTATE.UNPRESSED:
				m_tweenAlpha.enabled = false;
				m_sprite.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
				break;

			case eSTATE.NONE:
				// Only re-enables the alpha tween, which then drives the outline color.
				m_tweenAlpha.enabled = true;
				break;
			}
		}
	}

	public UIButton BUTTON
	{
		get{ return m_button; }
	}

	public TweenScale TWEENSCALE
	{
		get{ return m_tweenScale; }
	}

	public UISprite SPRITE
	{
		get{ return m_sprite; }
	}

	public TweenAlpha TWEENALPHA
	{
		get{ return m_tweenAlpha; }
	}
}
