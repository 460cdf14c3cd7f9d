/*
 * Routes music and sound-effect requests to AudioController, gating each on the mute state and
 * volume kept by MainManager, and hands out a lazily created shared instance.
 */
using UnityEngine;
using ObteVex;

public class SoundManager : IxbeTra
{
	//
	// Static Fields
	//
	private static SoundManager m_Instance;
	
	//
	// Properties
	//
	public static SoundManager instance
	{
		get
		{
			// The object cast catches a never-assigned field, while the plain comparison uses
			// Unity's overloaded equality to also recreate a destroyed component when MainManager
			// exists.
			if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
			{
                if (MainManager.instance != null)
                {
                    m_Instance = IxbeTra.CreateManager(typeof(SoundManager).Name).AddComponent<SoundManager>();
                }
                else
                {
				    m_Instance = new SoundManager();
                }
				instance.Initialize();
			}
			return m_Instance;
		}
	}
	
	//
	// Methods
	//
    public void PlayMusic(string sndID)
    {
		// Music plays in any state other than NOTUSE, whereas effects below need exactly PLAYABLE.
		if (MainManager.instance.m_MusicMuteState != eTOGGLESTATE.NOTUSE)
        {
            AudioController.PlayMusic(sndID, MainManager.instance.m_MusicVolume);
        }
    }

    public void PlayFx(string sndID, Vector3 pos = default(Vector3))
    {
        if (MainManager.instance.m_FxMuteState == eTOGGLESTATE.PLAYABLE)
        {
            AudioController.Play(sndID, pos, null, MainManager.instance.m_FxVolume);
        }
    }

    public void Stop(string sndID, float fadeOutLength)
    {
        AudioController.Stop(sndID, fadeOutLength);
    }
}
