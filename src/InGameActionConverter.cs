/*
 * Collects NPC moves as pooled PacektAction entries on a timeline, checked against a server clock
 * that Init seeds and Process advances. Init must run before NpcMove, which draws from the pool
 * Init creates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class InGameActionConverter 
{
	public ObjectPool<PacektAction> m_Pool;

	float m_fServerTime;

	// 액션 타임라인
	List<PacektAction> m_ActionTimeLine = new List<PacektAction>();

	public InGameActionConverter()
	{

	}

	private void Init( float p_ServerTime )
	{
		m_fServerTime = p_ServerTime;

		m_Pool= new ObjectPool<PacektAction>( 
		                                          ()=>
		                                          {
			    									return new PacektAction();
						    	  					} , 
		                                          255 );
	}

	private void ChangeHost()
	{
		
	}

	// NPC 이동 액션을 타임라인에 추가
	private void NpcMove( uint p_uiIndex, float p_fTime, Vector3 p_StartPos, Vector3 p_EndPos )
	{
		// 1초 못버티면 수집 안함
		if( m_fServerTime - p_fTime < 1.0f )
		{
			// Events under one second older than the clock are dropped, e.g. clock 10.5 and event
			// 10.0 give 0.5.
			return ;
		}

		PacektAction Action = m_Pool.ObjectNew();
		Action.m_eState = PacektAction.eActionType.eMOVE;
		Action.m_TargetIndex = p_uiIndex;
		Action.m_Pos1 = p_StartPos;
		Action.m_Pos2 = p_EndPos;

		m_ActionTimeLine.Add( Action );
	}

	private void PacketToAction()
	{
		
	}

	private void Process()
	{
		// Advancing by frame time ages events toward NpcMove's one-second threshold.
		m_fServerTime += Time.deltaTime;
	}


}
