/*
 * Converts between world positions and flat cell indices on a square grid of nodes centred on
 * m_Center, and reads per-cell attributes from a serialized list. On Start it registers itself
 * with MapManager and fills an eight-entry identity table.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MapAttributeField : ObteVex.KSMono
{
	[SerializeField] public Vector3			m_Center;
	[SerializeField] public float			m_MapSize;
	[SerializeField] public float			m_NodeSize;
	[SerializeField] protected List<MapAttData>		m_ListAttData;

	public int[]			m_iAttributeTable;
	
	private void Awake()
	{
	}

	private void Start ()
	{
		MapManager.instance.m_AttributeField = this;
		
		m_iAttributeTable = new int[8];
		for ( int i = 0; i < 8; ++i)
			m_iAttributeTable[i] = i;
	}
	
	public int GetIndexFromPos(Vector3 p_Pos)
	{
		// fMaxZ is the grid's world width; adding half of it moves the origin from the centre to a
		// corner, so the divisions below give non-negative cell counts.
		float fMaxZ = m_MapSize * m_NodeSize;

		p_Pos -= m_Center;
		p_Pos += new Vector3(fMaxZ * 0.5f, p_Pos.y, fMaxZ * 0.5f);
		return ((int)(p_Pos.x / m_NodeSize) % (int)m_MapSize) + (((int)m_MapSize - (int)(p_Pos.z / m_NodeSize)) % (int)m_MapSize) * (int)m_MapSize;
	}
	
	public Vector3 GetPosFromIndex(int p_iIndex)
	{
		Vector3 v3Start = new Vector3(m_Center.x - m_MapSize * m_NodeSize * 0.5f, m_Center.y, m_Center.z + m_MapSize * m_NodeSize * 0.5f);
		float fMaxZ = m_MapSize * m_NodeSize;
		return v3Start + new Vector3(p_iIndex % (int)fMaxZ, 0, 0) - new Vector3(0, 0, p_iIndex / (int)fMaxZ);
	}

	public int GetAttribute(int p_iIndex)
	{
		if (m_ListAttData == null)
			return 0;
		
		// A null list yields attribute 0; otherwise p_iIndex must lie within the list's count.
		return m_ListAttData[p_iIndex].m_iAtt;
	}
	
	protected override void Destroy()
	{
		SafeClear(m_ListAttData);
	}
}
