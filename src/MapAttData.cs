/*
 * Serializable pair of an index and an attribute value, both set by the constructor.
 */
using UnityEngine;

[System.Serializable]
public class MapAttData
{
	[SerializeField] public int m_iIndex;
	[SerializeField] public int m_iAtt;
	
	public MapAttData (int i1, int i2)
	{
		m_iIndex = i1;
		m_iAtt = i2;
	}
}
