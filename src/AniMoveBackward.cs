/*
 * Moves an object backward along its own facing at a fixed speed on top of the AniMoveData base
 * update. It stops once it is farther than the set distance from its starting local position, or
 * when a collider lies just behind it.
 */
using UnityEngine;

public class AniMoveBackward : AniMoveData {
	Vector3 m_OrigPos;
	float m_Distance;
	public AniMoveBackward(GameObject obj,string id,float speed,float distance)
		:base(obj, id, speed)
	{
		m_OrigPos = obj.transform.localPosition;
		m_Distance = distance;
	}

	public float distance{
		get{ return m_Distance;}
	}

	public override void Update()
	{
		base.Update ();
		
		if( CheckCloseWall() ) return;
		if( Vector3.Distance( m_OrigPos, gameObj.transform.localPosition) > m_Distance ) return;
		
		gameObj.transform.localPosition -= gameObj.transform.forward * speed * Time.deltaTime;
	}
	
	bool CheckCloseWall()
	{
		CapsuleCollider cc = gameObj.GetComponent<CapsuleCollider>();
		
		Ray ray = new Ray(cc.bounds.center,-gameObj.transform.forward);
		
		RaycastHit hit;
		
		// The ray starts at the capsule's bounds centre and reaches only half its width, so only a
		// collider close behind the capsule stops the move.
		if( Physics.Raycast(ray, out hit, cc.bounds.extents.x) ) return true;
		
		return false;
	}
}
