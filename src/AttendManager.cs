/*
 * Provides a helper that draws a random double from a range, and a singleton manager whose
 * lifecycle hooks are empty except that Destroy forwards to the base class. The instance is
 * created lazily on first access.
 */
using System;
using ObteVex;
using UnityEngine;

public static class RandomExtensions
{
	public static System.Random a_kRandom =  new System.Random();
	//X이상 Y미만
	public static double NextDouble(double MinValue, double MaxValue)
	{
		// Scales the [0, 1) sample into the range. For example, a sample of 0.5 with 2 and 6 gives
		// 0.5 * 4 + 2 = 4.
		return a_kRandom.NextDouble() * (MaxValue - MinValue) + MinValue;
	}
}

public class AttendManager : IxbeTra {

	#region Variables
	private static AttendManager m_Instance;
	#endregion

	#region Property
	public static AttendManager instance 
	{
		get
		{
			// The object cast tests for a true null reference. The second test, during play, also
			// catches an instance Unity has destroyed, which equals null only through Unity's ==
			// overload.
			if((object)m_Instance == null || (Application.isPlaying && m_Instance == null))
			{
				if(Application.isPlaying)
				{
					m_Instance = CreateManager(typeof(AttendManager).Name).AddComponent<AttendManager>();
				}
				else
				{
					m_Instance = new AttendManager();
				}
			}
			return m_Instance;
		}
	}
	#endregion

	#region Functions
	public override void Initialize ()
	{

	}

	public override void Process ()
	{
	}

	public override void Destroy ()
	{
		base.Destroy ();
	}
	#endregion
}
