/*
 * Holds a board's content index and an outer array of three cell rows, plus the cell types.
 */
using UnityEngine;

using blame_messages;

public class UI_Mission_Bingo : MonoBehaviour
{
	public int m_nContentIndex;

	public UI_Mission_Bingo_Contents[][] m_BlockBingoCon = new UI_Mission_Bingo_Contents[3][];

	public enum BONGO_TYPE
	{
		TYPE_SPECIAL = 1,
		TYPE_BLOCK = 2,
	}
	

	void Awake()
	{

	}
	
}
