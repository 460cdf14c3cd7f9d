/*
 * Waits for the current clip in a list to stop playing on the Animation component of the "Warrior"
 * child under this object's parent, then calls AniEndEvent once. The bEnentEnd flag keeps that
 * call from repeating.
 */
using System.Collections.Generic;
using UnityEngine;

public class ComboAnimTool : MonoBehaviour
{	
    Transform m_Root;

    
    Animation							m_Anim;

    public GameObject					m_Player;
    private List<AnimationClip>			m_AnimClips;

    int									m_CurClipIdx;
    bool								bEnentEnd;

    void Awake () 
    {
        m_AnimClips			= new List<AnimationClip>();
        m_Root				= transform.parent;			// Character parent

        m_Player			= m_Root.FindChild("Warrior").gameObject;

        m_Anim				= m_Player.GetComponent<Animation>();
        bEnentEnd			= false;
        m_CurClipIdx		= 0;
    }


    void AddAnimClips()
    {
    }

    void Update()
    {
        // The index check comes before the list access, so an empty clip list skips the check and
        // indexes nothing.
        if ( !bEnentEnd && m_CurClipIdx < m_AnimClips.Count && !m_Anim.IsPlaying( m_AnimClips[m_CurClipIdx].name ) )
        {
            bEnentEnd = true;

            AniEndEvent(m_AnimClips[m_CurClipIdx]);
        }
    }


    void AniEndEvent(AnimationClip clip)
    {

    }

    void AnimPlay()
    {

    }

}
