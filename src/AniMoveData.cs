/*
 * Holds the object, id and speed that move animations share; Update here does nothing, so
 * subclasses override it to move the object.
 */
using UnityEngine;

public class AniMoveData : IAniMove {
	GameObject m_GameObj;
	string m_ID;
	float m_Speed;
	public AniMoveData(GameObject obj, string id, float speed)
	{
		m_GameObj = obj;
		m_ID = id;
		m_Speed = speed;
		
	}

	public GameObject gameObj{
		get{ return m_GameObj;}
	}
	public string id{
		get{ return m_ID;}
	}
	public float speed{
		get{ return m_Speed;}
	}
	
	public virtual void Update()
	{

	}
}
