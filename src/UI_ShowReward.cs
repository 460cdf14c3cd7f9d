/*
 * Plays a short reward sequence, then leaves for the contents flow. Start launches four coroutines
 * at once, each waiting its own delay: Sp_1 appears at 0 s, Sp_2 replaces it at 1 s and its
 * TweenScale plays backward 0.2 s later, Sp_2 and Sp_3 show together at 1.2 s, and the main flow
 * changes at 2 s. SetActiveOffAll clears the previous step before each sprite step.
 */
using UnityEngine;
using System.Collections;

public class UI_ShowReward : MonoBehaviour {

    private UISprite m_sp1;
    private UISprite m_sp2;
    private UISprite m_sp3;

    void Awake()
    {
        m_sp1 = transform.FindChild("Sp_1").GetComponent<UISprite>();
        m_sp2 = transform.FindChild("Sp_2").GetComponent<UISprite>();
        m_sp3 = transform.FindChild("Sp_3").GetComponent<UISprite>();
    }

    void Start ()
    {
	    StartCoroutine(DoAni1(0f));
	    StartCoroutine(DoAni2(1f));
	    StartCoroutine(DoAni3(1.2f));
	    StartCoroutine(DoAni4(2f));
	}
	
	IEnumerator DoAni1( float fStartTime )
    {
        SetActiveOffAll();
        // WaitForSeconds uses scaled time, so setting Time.timeScale to 0 stalls the whole
        // sequence.
        yield return new WaitForSeconds(fStartTime);
        m_sp1.gameObject.SetActive(true);
    }

    IEnumerator DoAni2( float fStartTime )
    {
        yield return new WaitForSeconds(fStartTime);
        SetActiveOffAll();
        m_sp2.gameObject.SetActive(true);
    
        // 눈뜨면서 깜빡깜빡
        yield return new WaitForSeconds(0.2f);
        TweenScale ts = m_sp2.GetComponent<TweenScale>();
        // PlayReverse runs the tween from its end value back to its start.
        ts.PlayReverse();
    }

    IEnumerator DoAni3( float fStartTime )
    {
        yield return new WaitForSeconds(fStartTime);
        SetActiveOffAll();
        m_sp2.gameObject.SetActive(true);
        m_sp3.gameObject.SetActive(true);
    }

    IEnumerator DoAni4( float fStartTime )
    {
        yield return new WaitForSeconds(fStartTime);
        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }

    private void SetActiveOffAll()
    {
        m_sp1.gameObject.SetActive(false);
        m_sp2.gameObject.SetActive(false);
        m_sp3.gameObject.SetActive(false);
    }
}
