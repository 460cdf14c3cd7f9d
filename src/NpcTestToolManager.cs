/*
 * Lazily created singleton that stores the NPC test tool's controller, the NPC it created and a
 * map index that defaults to 33001. Initialize and Process are empty, so the class only keeps
 * these values for other code.
 */
using UnityEngine;
using ObteVex;

public class NpcTestToolManager : ObteVex.IxbeTra
{
	#region Members

	private NpcTestToolController m_NpcTestToolController = null;

	private CharacterBase m_CreateNpc = null;

	private int m_nMapIndex = 33001;

	#endregion

	#region SingletonMembers

	private static NpcTestToolManager m_Instance = null;

	#endregion

	#region SingletonProperty

	public static NpcTestToolManager instance
	{ 
		get 
		{
			// The second test catches a reference that compares equal to null without being null,
			// as a destroyed Unity component does, and rebuilds it only while MainManager exists.
			if ( object.ReferenceEquals( null, m_Instance ) || ( null == m_Instance && null != MainManager.instance ) )
			{
				if( null != MainManager.instance )
				{
					m_Instance = ObteVex.IxbeTra.CreateManager( typeof( NpcTestToolManager ).Name ).AddComponent< NpcTestToolManager >();
				}
				else
				{
					// Without MainManager the instance is built with new rather than attached to a
					// created manager object.
					m_Instance = new NpcTestToolManager();
				}
				m_Instance.Initialize();
			}
			return m_Instance;
		}
	}
	
	#endregion

	#region Public

	public override void Initialize()
	{
	}

	public override void Destroy()
	{
		base.Destroy();
	}

	public override void Process()
	{
	}
	
	#endregion
	
	#region

	public int nMapIndex
	{
		get
		{
			return m_nMapIndex;
		}
		set
		{
			m_nMapIndex = value;
		}
	}

	public NpcTestToolController npcTestToolController
	{
		get { return m_NpcTestToolController; }
		set { m_NpcTestToolController = value; }
	}

	public CharacterBase createNpc
	{
		get { return m_CreateNpc; }
		set { m_CreateNpc = value; }
	}
	#endregion

	#region Private

	#endregion
}
