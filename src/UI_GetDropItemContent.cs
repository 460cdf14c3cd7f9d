/*
 * A single pooled item-drop notice. init caches its child widgets and panel. StartAni activates
 * it, fills in the sprite and text, and fades it from opaque to transparent. When the fade
 * finishes, EndEvent marks it READY and deactivates it so UI_GetDropItem can reuse it.
 */
using UnityEngine;

public class UI_GetDropItemContent : MonoBehaviour
{
	public enum eSTATE
	{
		READY,
		PLAYING,
	};

	private UILabel m_lbName;
	private UILabel m_lbText;
	private UISprite m_spItem;
	private TweenAlpha m_twAlpha;
	/// <summary>
	/// READY is the enum's first value, so a new content starts READY and can be used right away.
	/// </summary>
	private eSTATE	m_eState;
	private UIPanel m_panel;
	private Transform		m_trDestination;
	public eSTATE eState { get { return m_eState; } }

	/// <summary>
	/// UI_GetDropItem sets this panel's depth to control the order in which notices are drawn.
	/// </summary>
	public UIPanel panel {
		get {
			return m_panel;
		}
		set {
			m_panel = value;
		}
	}

	/// <summary>
	/// Must run before StartAni, which uses the cached widgets.
	/// </summary>
	public void init( Transform trDestination ) {
		m_lbName = transform.Find ("Sp_GetDropItemContent/Lb_Name").GetComponent<UILabel>();
		m_lbText = transform.Find ("Sp_GetDropItemContent/Lb_Text").GetComponent<UILabel>();
		m_spItem = transform.Find ("Sp_GetDropItemContent/Sp_Item").GetComponent<UISprite>();
		m_twAlpha = transform.Find ("Sp_GetDropItemContent").GetComponent<TweenAlpha>();
		m_panel = gameObject.GetComponent<UIPanel>();
		m_trDestination = trDestination;
	}

	public void StartAni( DropItemInfo dropItemInfo) {
		gameObject.SetActive(true);
		m_eState = eSTATE.PLAYING;
		m_twAlpha.from = 1f;
		m_twAlpha.to = 0;
		// Resets the tween to its start, so a reused content fades from full opacity again.
		m_twAlpha.ResetToBeginning();
		m_twAlpha.PlayForward();
		// Setting the handler replaces any earlier one, so each play registers exactly one
		// EndEvent call.
		EventDelegate.Set (m_twAlpha.onFinished, delegate {EndEvent (); });
		m_spItem.atlas = dropItemInfo.atlas;
		m_spItem.spriteName = dropItemInfo.strSpriteName;
		m_lbText.text = "아이템 획득";
		// The grade colour and name are set only for ITEM drops. Any other type keeps the name
		// text from the previous use.
		if (dropItemInfo.m_DropRewardType == eREWARD_TYPE.ITEM) {
			m_lbName.color = ItemManager.instance.GetGradeColorSprite (dropItemInfo.m_Grade);
			m_lbName.text = "(" + ItemManager.instance.GetGradeText (dropItemInfo.m_Grade) + ")" + dropItemInfo.strItemName;
		}
	}

	private void EndEvent() {
		// Returning to READY is what lets the pool's Update hand this content a new entry.
		m_eState = eSTATE.READY;
		gameObject.SetActive(false);
	}
}
