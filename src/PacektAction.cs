using UnityEngine;
using System;

public class PacektAction : PoolItem {

	// Action
	public enum eActionType
	{
		eMOVE		,			// 이동
		eSKILL 		,			// 스킬
		eREACTION	,			// 다른 마스터 조종시 클라에서 서버로 액션 전달하게 되는 형태
		eDIE		,			// 죽음
	}

	public eActionType m_eState;

	public uint m_TargetIndex;

	public Vector3 m_Pos1; 		// 기본적으로 Player Pos;
	public Vector3 m_Pos2; 		// 기본적으로 Target(방향) Pos;

	public int m_Item1;			// Item1 = 무기 등등
	public int m_Item2;			// Item2 = 무기 등등


	public PacektAction()
	{

	}

	/// <summary>
	/// m_eState is not reset here, so a reused record keeps its previous action type until it is
	/// set again.
	/// </summary>
	public override void Init()
	{
		m_TargetIndex = 0;

		m_Pos1 = Vector3.zero;
		m_Pos2 = Vector3.zero;
		m_Item1 = 0;
		m_Item2 = 0;
	}

}
