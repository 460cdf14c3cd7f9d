/*
 * Counts down a whole-second interval only while no Talk UI exists. The first call arms it and
 * returns false, and later calls subtract frame time until it reports expiry.
 */
using UnityEngine;

public class CachingTimer
{
	private enum eSTATE
	{
		NONE,
		DOING,
	}

	eSTATE m_eState;
	float m_fTime;

	public CachingTimer()
	{
		m_eState = eSTATE.NONE;
		m_fTime = 0.0f;
	}

	public bool IsTime(uint p_unSeconds)
	{
		if (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Talk) == null)
		{
			if (m_eState == eSTATE.NONE)
			{
				m_fTime = p_unSeconds;
				m_eState = eSTATE.DOING;

				return false;
			}
			else
			{
				m_fTime -= Time.deltaTime;

				if (m_fTime <= 0)
				{
					return true;
				}
			}
		}
		return false;
	}

}
