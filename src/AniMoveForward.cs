/*
 * Pushes a character along its facing for a short time after an attack or reaction.
 * AttactMoveSet_Distance turns a frame count and a distance into a velocity stored on
 * CharacterBase and raises its m_bAttackMove flag. Update then spends that time budget frame by
 * frame through CharacterBase.Move. InitMoveForward clears the flag when the time runs out, a move
 * is refused, or a knockback, screw or guard-break reaction cuts the push short.
 */
using ObteVex;
using UnityEngine;

public class AniMoveForward : KSMono
{
	private CharacterBase m_charScr;
	private Transform m_charObj;
	
	private float m_MovingDist;

	public float m_PushTime;

	private eSkillActionType m_aType;

	private eREACTION_TYPE m_ReActionType;

	public void Awake()
	{		
		m_charObj = transform;

		m_charScr = m_charObj.GetComponent<CharacterBase>();

		m_ReActionType = eREACTION_TYPE.eNONE;

		m_aType = eSkillActionType.eNORMAL;
	}


	public void DestroyAniMoveForward()
	{
		if(m_charScr != null)
		{
			m_charScr = null;
		}

		if(m_charObj != null)
		{
			m_charObj = null;
		}
	}

	public void InitMoveForward()
	{
		m_charScr.m_bAttackMove = false;
		m_ReActionType = eREACTION_TYPE.eNONE;
	}

	public void Update()
	{
		if (m_charScr.m_bAttackMove == true)
		{
			// A knockback whose reaction buff value is nonzero, or any screw or guard-break, ends
			// the push at once without moving.
			if( (m_ReActionType == eREACTION_TYPE.eKNOCKBACK || m_ReActionType == eREACTION_TYPE.eKNOCKBACK_INT_2) && m_charScr.m_ReactionBuffData.m_AffectValue != 0)
			{
				InitMoveForward();
				return;
			}
			else if(m_ReActionType == eREACTION_TYPE.eSCREW || m_ReActionType == eREACTION_TYPE.eGUARDBREAK)
			{
				InitMoveForward();
				return;
			}

			// Clamps the step to the time left, so the steps add up to the push time: with 0.01
			// left and a 0.016 frame, the step is 0.01.
			float dt = m_PushTime - Time.deltaTime;
			if (dt >= 0)
			{
				dt = Time.deltaTime;
			}
			else
			{
				dt = m_PushTime;
			}
			m_PushTime -= dt;
			if (m_PushTime >= 0f)
			{
				Vector3 dist = m_charScr.m_atkMovingDir * dt;
				bool move = m_charScr.Move(dist, eAffectCode.eNONE, m_aType);

				if(!move)
				{
					InitMoveForward();
				}
			}



			if (m_PushTime <= 0f)
			{
				InitMoveForward();
			}
		}
	}

	/// <summary>
	/// time is counted in frames at 30 per second: time 15 and distance 3 give m_PushTime 0.5 and a
	/// speed of 6, so a 0.016 second frame moves 0.096. A push still running is first finished in
	/// one jump over its remaining distance.
	/// </summary>
	public void AttactMoveSet_Distance(GameObject obj, float time, float distance)
	{		
		if(m_charScr.m_currSkillIndex > 0)
		{
			m_aType = m_charScr.m_AttackInfos[m_charScr.m_currSkillIndex].skillinfo.action_Type;
		}

		// Here m_ReActionType still holds the reaction read at the end of the previous call.
		if(m_ReActionType == eREACTION_TYPE.eKNOCKBACK || m_ReActionType == eREACTION_TYPE.eKNOCKBACK_INT_2)
		{
			m_aType = eSkillActionType.eTYPE_PENETRATION;
		}

		if (m_charScr.m_bAttackMove == true)
		{
			if( (m_ReActionType == eREACTION_TYPE.eKNOCKBACK || m_ReActionType == eREACTION_TYPE.eKNOCKBACK_INT_2) && m_charScr.m_ReactionBuffData.m_AffectValue != 0)
			{
				return;
			}
			if (m_PushTime > 0)
			{
				Vector3 dist = m_charScr.m_atkMovingDir * m_PushTime;
				m_charScr.Move(dist,eAffectCode.eNONE, m_aType);
			}
		}

		InitMoveForward();


		Vector3 atkDir = new Vector3();
		m_PushTime = time / 30.0f;
		if (time >= 0f)
		{
			atkDir = m_charObj.forward;
		}
		else
		{
			atkDir = m_charObj.forward;
		}


		m_charScr.m_atkMovingDir = atkDir.normalized * ( distance / m_PushTime ) ;

		m_charScr.m_bAttackMove = true;

		m_ReActionType = SkillDataManager.instance.GetReactionType((m_charScr.m_ReactionAffectCode));
	}
	
	protected override void Destroy()
	{
		base.SafeRelease(m_charScr);
		base.SafeRelease(m_charObj);
	}
}










public class AniMoveToTarget : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}

public class AniMoveToTime : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}

/// <summary>
/// Once SetDuration is called, destroys the parent GameObject after that many seconds; until then
/// Update does nothing.
/// </summary>
public class DestroySelfByParticleSyste : MonoBehaviour
{
	bool CheckDuration;	//유지시간을 체크	
	float Createtime;	//생성시간
	float Duration;		//지속시간

	void Awake()
	{
		CheckDuration = false;
	}

	public void SetDuration(float duration)
	{
		CheckDuration = true;

		Createtime = Time.time;
		Duration = duration;
	}

	void Update () 
	{		
		if(CheckDuration == false)
		{
			return;
		}

		if(Time.time - Createtime > Duration) 
		{
			DestroyImmediate(transform.parent.gameObject);
		}
	}
}
