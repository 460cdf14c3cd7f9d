/*
 * Animates a dropped object in two phases. After DropAniStart it slides forward for about a
 * second, then homes in on a point one unit above the local player. If it gets close enough, the
 * callback given to Init runs; otherwise it gives up after half a second. In both cases the object
 * is destroyed.
 */
using UnityEngine;

public class AniMoveDrop : MonoBehaviour {
	
	Transform myObj;
	public bool m_bMove;
	Vector3 m_MovePos = Vector3.zero;
	float m_MoveTime = 0.0f;
	public bool m_bFlyMove = false;
	public float m_FlyTime = 0.0f;
	public float m_firstFlyDist = 0.0f;


	EventDelegate.Callback m_CallBack = null;
	// Use this for initialization
	void Start () {
		myObj = this.transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX] == null)
		{
			return;
		}

		if (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerObj == null)
		{
			return;
		}

		float deltaTime = Time.deltaTime;

		if( m_bMove)
		{
			m_MoveTime -= deltaTime;

			if( m_MoveTime >= 0.0f)
			{
				Vector3 movePos = m_MovePos * deltaTime;
				myObj.position += movePos;
			}
			else
			{
				m_bMove = false;
				m_firstFlyDist = GetDistance();
				// The homing phase counts from 1.0 down to 0.5, so it lasts half a second before
				// InitFlyMove destroys the object.
				m_FlyTime = 1.0f;
				m_bFlyMove = true;
			}
		}

		if( m_bFlyMove)
		{
			m_FlyTime -= deltaTime;

			if( m_FlyTime >= 0.5f)
			{
				myObj.position += GetFlyMovePos();
			}
			else
			{
				InitFlyMove();
			}
		}
	}

	public void Init(EventDelegate.Callback callback = null)
	{
		m_CallBack = callback;
		m_MoveTime = 0.0f;
		m_bMove = false;
	}

	public void DropAniStart()
	{
		// Random.Range with int arguments returns 10 to 39, and integer division truncates, so
		// Range is 1, 2 or 3 units. Over 1.0666667 seconds that is about 0.94, 1.88 or 2.81 units
		// per second along forward.
		float Range = (Random.Range( 10, 40 ) / 10);
		m_MoveTime = 1.0666667f;
		Vector3 mov = myObj.forward;
		m_MovePos = mov.normalized * ( Range / m_MoveTime );
		m_bMove = true;
	}

	public void DropAniFinish()
	{
	}
	
	float GetCharRadius()
	{
		return 0.5f;
	}

	Vector3 GetTargetPos()
	{
		Vector3 Pos = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerObj.transform.position;
		return new Vector3( Pos.x , ( PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerObj.transform.position.y + 1.0f ) , Pos.z);
	}

	float GetDistance()
	{
		return Vector3.Distance( GetTargetPos(), myObj.position ) - GetCharRadius();
	}
	Vector3 GetFlyMovePos()
	{
		myObj.LookAt( GetTargetPos());
		
		m_firstFlyDist = GetDistance();
		
		Vector3 flyWay = new Vector3();
		flyWay = myObj.forward;

		// GetDistance already subtracts the 0.5 radius, so this triggers when the centres are less
		// than 1.0 apart. The callback runs only here, never on the time-out. The homing step is
		// 0.65 units per frame, not scaled by frame time.
		if( m_firstFlyDist < GetCharRadius())
		{
			InitFlyMove();
			if( null != m_CallBack )
			{
				m_CallBack();
			}
			return new Vector3();
		}
		return flyWay.normalized * 0.65f;
	}

	void InitFlyMove()
	{
		m_bFlyMove = false;
		m_FlyTime = 0.0f;
		GameObject.DestroyObject( myObj.gameObject );
	}
}
