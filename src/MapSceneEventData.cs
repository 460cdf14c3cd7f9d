/*
 * Stores a scene event's state and event ID, starting at NONE and 0, changed only through the two
 * properties.
 */
using UnityEngine;

public class MapSceneEventData
{
	public enum eSCENE_STATE
	{
		NONE			= 0,
		START			,
		END				,

		MAX				,
	};
	
	eSCENE_STATE m_eSceneState;
	uint m_unEventID;

	public MapSceneEventData ()
	{
		m_eSceneState =eSCENE_STATE.NONE;
		m_unEventID = 0;
	}
	
	~MapSceneEventData ()
	{
	}
	
	// Property.
	public eSCENE_STATE eSceneState { 
		get { return m_eSceneState; }
		set { m_eSceneState = value; }
	}
	public uint unEventID { 
		get { return m_unEventID; }
		set { m_unEventID = value; }
	}	
}
