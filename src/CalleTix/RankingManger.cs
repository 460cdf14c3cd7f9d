/*
 * Declares a serializable array of rank strings and a grade record with a floor limit.
 */
using UnityEngine; 
using System;
using CalleTix;
using blame_messages;

namespace CalleTix
{
	[Serializable]
	public class RankerDictionary
	{
		public string[] Ranks;	
	}

	public class RankGradeInfo
	{
		public long maxFloor{ get; set; }
		public int grade{ get; set; }
		public string gradeName{ get; set; }
	}
}
