/*
 * Shows item-drop notices one after another from a fixed pool of six content objects. SetDropItem
 * queues the info, and Update shows queued entries at least 0.5 seconds apart. An entry is shown
 * only when the pooled content at the front of the queue has finished its animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ObteVex;

public class UI_GetDropItem : BaseUIComponent
{
	public Queue<UI_GetDropItemContent>	m_contents = new Queue<UI_GetDropItemContent>();
	public Queue<DropItemInfo> m_dropItemInfos = new Queue<DropItemInfo>();
	/// <summary>
	/// Pool size. If all six are still playing, Update waits until the front one reports READY.
	/// </summary>
	private readonly int	m_nContentsInitNumber = 6;
	private readonly int	m_nInitDepth = 5;
	private int				m_nCurDepth = 5;
	private readonly float	m_fInitNextTime = 0.5f;
	private float			m_fNextTime;

	private Transform		m_trDestination;

	void Awake()
	{
		m_nCurDepth = m_nInitDepth;
		m_trDestination = transform.Find ("Sp_MovePosition");
		for (int i = 0; i < m_nContentsInitNumber; i++) {
			UI_GetDropItemContent		content = KSUIManager.CreateUI( "UI/Prefabs/UI_GetDropItemContent" , this.transform ).AddComponent<UI_GetDropItemContent>();
			content.init (m_trDestination);
			content.gameObject.SetActive (false);
			m_contents.Enqueue (content);
		}
	}

	void Update() {
		if(m_dropItemInfos.Count > 0) {
			if(m_fNextTime <= 0) {
				// The contents queue rotates, so its head is the least recently used object. If
				// that one is still PLAYING, nothing is dequeued this frame.
				if(m_contents.Peek().eState == UI_GetDropItemContent.eSTATE.READY) {
					UI_GetDropItemContent content = m_contents.Dequeue();
					DropItemInfo info = m_dropItemInfos.Dequeue();
					// Entries that aren't ITEM are still dequeued and start the 0.5-second gap,
					// but they are never shown.
					if(info.m_DropRewardType == eREWARD_TYPE.ITEM) {
						// Each shown notice gets a panel depth one higher than the previous one,
						// starting at 5, so a newer notice draws above older ones.
						content.panel.depth = m_nCurDepth;
						m_nCurDepth++;
						content.StartAni(info);
					}
					// The content goes back to the end of the queue whether or not it started an
					// animation.
					m_contents.Enqueue(content);
					m_fNextTime = m_fInitNextTime;
				}
			} else {
				m_fNextTime -= Time.deltaTime;
			}
		} 
		// Keeps the gap counting down after the last queued entry, so an entry added shortly
		// afterwards still waits out the rest of the 0.5 seconds.
		if(m_fNextTime > 0) {
			m_fNextTime -= Time.deltaTime;
		}
	}

	public void SetDropItem(DropItemInfo dropItemInfo) {
		m_dropItemInfos.Enqueue (dropItemInfo);
	}
}
