/*
 * Counts down timed shop entries held in a dictionary shared with the caller and reports expired
 * item types through a callback. Each Update first refreshes every unlocked entry's remaining
 * seconds from its Unix finish time and queues the types at zero or below, then passes the queued
 * types to the callback and empties the queue.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FixedPriceTimer
{
	private Dictionary<ShopData.eNITEM_TYPE,FixedPriceData> m_dicFixedPriceData;
	private List<ShopData.eNITEM_TYPE> m_listRemoveData;
	private Action<ShopData.eNITEM_TYPE> m_funcExpire;

	public FixedPriceTimer(Dictionary<ShopData.eNITEM_TYPE,FixedPriceData> dicFixedPriceData, Action<ShopData.eNITEM_TYPE> funcExpire)
	{
		m_listRemoveData = new List<ShopData.eNITEM_TYPE> ();
		m_dicFixedPriceData = dicFixedPriceData;
		m_funcExpire = funcExpire;
	}

	public void Update()
	{
		UpdateTimer ();
		// Expiry is reported after the loop, so a callback that removes the entry does not change
		// the dictionary while it is being enumerated, which would throw.
		CleanUpTimer ();
	}

	private void UpdateTimer()
	{
		ShopData.eNITEM_TYPE			eItemType = ShopData.eNITEM_TYPE.FIXED_PRICE_SPEEDUP;
		FixedPriceData 					data = null;
		long							eTick = 0;
		long							currentTick = 0;
		bool							flag = false;

		System.DateTime	tempTime = System.DateTime.Now;
		currentTick = tempTime.Ticks;

		foreach(KeyValuePair<ShopData.eNITEM_TYPE,FixedPriceData> obj in m_dicFixedPriceData)
		{
			eItemType = obj.Key;
			data = obj.Value;

			// Locked entries keep their last remaining time and are never queued.
			if(data.Lock)continue;

			eTick		= syraVex.DsLocalMachine.FromUnixTime(data.FinishTime).Ticks;
			data.RemainTime = UI_Menu.TicksToSec((eTick-currentTick));
			flag = TimeOut(data.RemainTime,eItemType);
			if(flag)continue;
			data.Update();
		}
	}

	void CleanUpTimer()
	{			
		int iCount = m_listRemoveData.Count;
		if(iCount > 0)
		{
			foreach(ShopData.eNITEM_TYPE eType in m_listRemoveData)
			{
				if(m_funcExpire != null)
				{
					m_funcExpire(eType);
				}
			}
			m_listRemoveData.Clear();
		}
	}

	bool TimeOut(long lRemainTime,ShopData.eNITEM_TYPE eItemType)
	{
		if (lRemainTime <= 0) {
			m_listRemoveData.Add (eItemType);
			return true;
		}
		return	false;
	}
}
