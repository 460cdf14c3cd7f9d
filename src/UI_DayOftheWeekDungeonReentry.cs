/*
 * Confirmation popup for a paid dungeon reentry. Awake finds the two buttons and both cost labels,
 * and PopupShow writes the same cost text into both labels and wires the buttons. The left button
 * only destroys the popup. The right button runs the caller's action first and then destroys the
 * popup.
 */
using System;
using UnityEngine;

public class UI_DayOftheWeekDungeonReentry : BaseUIComponent
{
	private UIButton m_btLeft;

	private UIButton m_btRight;

	private UILabel m_lbMessageCost;

	private UILabel m_lbButtonCost;

	private void Awake()
	{
		this.m_btLeft = base.transform.FindChild("Bt_Left").GetComponent<UIButton>();
		this.m_btRight = base.transform.FindChild("Bt_Right").GetComponent<UIButton>();
		// One cost label is a child of the right button and the other sits on the popup itself.
		this.m_lbButtonCost = this.m_btRight.transform.FindChild("Lb_Cost").GetComponent<UILabel>();
		this.m_lbMessageCost = base.transform.FindChild("Lb_Cost").GetComponent<UILabel>();
	}

	public void PopupShow(string p_strCost, EventDelegate.Callback p_UseFunc)
	{
		this.m_lbButtonCost.text = p_strCost;
		this.m_lbMessageCost.text = p_strCost;
		EventDelegate.Add(this.m_btLeft.onClick, delegate
		{
			UnityEngine.Object.Destroy(base.gameObject);
		});
		// Set clears earlier right-button handlers before the action is added, and the destroy
		// handler added after it runs second, so the action runs before the popup goes away.
		EventDelegate.Set(this.m_btRight.onClick, p_UseFunc);
		EventDelegate.Add(this.m_btRight.onClick, delegate
		{
			UnityEngine.Object.Destroy(base.gameObject);
		});
	}
}
