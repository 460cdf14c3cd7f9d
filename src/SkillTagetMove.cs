/*
 * Slides an object toward a target on the ground plane during a time window. StartMove records the
 * start, offset and times, but only when no move is running. Update advances a clock and
 * interpolates x and z between the jump time and the move time, with y set to 0. The move stops
 * after the total time.
 */
using UnityEngine;

public class SkillTagetMove : MonoBehaviour 
{
	bool m_bProcess = false;

	float m_fPlayTime = 0.0f;
	float m_fMoveTime = 0.0f;
	float m_fJumpTime = 0.0f;
	float m_fTotalTime = 0.0f;
	Vector3 m_v3Position = Vector3.zero;				//이동 위치
	Vector3 m_v3MovePostion = Vector3.zero;				//이동 위치
	Vector3 m_v3Start = Vector3.zero;					//시작 위치
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
		if (m_bProcess)
		{
			m_fPlayTime += Time.deltaTime;

			if (m_fPlayTime > m_fTotalTime)
			{
				m_bProcess = false;
			}
			else if (m_fPlayTime > m_fJumpTime && m_fPlayTime < m_fMoveTime)
			{
				// With jump time 0.2, move time 0.7, start x 0 and target x 5, at 0.45 the
				// fraction is 0.5, so x is 2.5.
				transform.position = new Vector3(m_v3Start.x + m_v3MovePostion.x * ((m_fPlayTime - m_fJumpTime)/(m_fMoveTime - m_fJumpTime)), 0.0f,	 m_v3Start.z + m_v3MovePostion.z * ((m_fPlayTime - m_fJumpTime)/(m_fMoveTime - m_fJumpTime)));
			}
		}
	}

	//걍 포지션 이동
	public void StartMove(float p_fJumpTime, float p_fMoveTime, float p_fTotalTime, Vector3 p_v3Target)
	{
		if (m_bProcess == false)
		{
			m_fJumpTime = p_fJumpTime;
			m_fTotalTime = p_fTotalTime;
			m_fMoveTime = p_fMoveTime;
			m_bProcess = true;
			m_fPlayTime = 0.0f;
			m_v3Position = p_v3Target;
			m_v3Position += new Vector3(0, 0.03f, 0);
			m_v3MovePostion = m_v3Position - transform.position;
			m_v3Start = transform.position;
		}
	
	}
}
