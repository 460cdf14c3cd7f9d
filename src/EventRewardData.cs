/*
 * Holds one attendance reward row. The reward content classes read Accrue_Day, Reward_Quantity,
 * SpriteName and Reward_Name from it to fill their labels and sprites.
 */
using UnityEngine;
using System;

public class EventRewardData
{
	public int Index 								= 0;
	public int UserType								= 0;
	public int Attend_Type 							= 0;
	public int Accrue_Day 							= 0;
	public int Reward_Type 							= 0;
	public float Reward_Index 						= 0;
	public float Reward_Quantity 					= 0;
	public string Reward_Name 						= null;
	public string SpriteName 						= null;
	public string Description						= null;
	public string UpperRewardDescription			= null;
}
