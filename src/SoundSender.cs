/*
 * Lets a scene object forward sound requests to SoundManager, playing strSoundID once at its
 * position on Start when that id is set.
 */
using UnityEngine;

public class SoundSender : MonoBehaviour 
{
    public Transform m_MyObj;
	public string strSoundID;

    public void SetObject(Transform myObj)
    {
        m_MyObj = myObj;
    }

    public void PlayBGM(string strSoundID)
    {
		SoundManager.instance.PlayMusic(strSoundID);
    }

    public void Play(string strSoundID)
    {
		// m_MyObj must be set, through SetObject or the inspector, before this runs, including the
		// call from Start.
		SoundManager.instance.PlayFx(strSoundID, m_MyObj.position);
    }

    public void Stop(string strSoundId)
    {
        AudioController.Stop(strSoundId, 0.5f);
    }

	void Start() 
	{
		if (!string.IsNullOrEmpty(strSoundID))
		{
			Play(strSoundID);
		}
	}
}
