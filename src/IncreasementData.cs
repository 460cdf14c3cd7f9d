/*
 * Holds an experience multiplier, reset to 1, that Increase applies to a value by reference. A
 * multiplier of 1.5 turns 200 into 300.
 */
using UnityEngine;


public class IncreasementData
{
	private int		DEFAULT_VALUE = 1;
	private float	increasementExp;


	public IncreasementData()
	{
		Reset ();
	}

	public float IncreasementExp
	{
		get	{ return increasementExp;}
		set	{ increasementExp = value;}
	}
		
	public void Increase(IncreasementType eType,ref float fValue)
	{
		switch(eType)
		{
		case IncreasementType.EXP:
			fValue = fValue * IncreasementExp;
			break;
		}
	}

	public void Reset()
	{						
		IncreasementExp		= DEFAULT_VALUE;
	}

	public enum IncreasementType
	{EXP}
}
