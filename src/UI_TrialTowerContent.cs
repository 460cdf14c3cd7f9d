/*
 * Sets up one floor entry of the trial tower list: the floor label, the current, cleared or locked
 * markers, and its click callback.
 */
using UnityEngine;

public class UI_TrialTowerContent : MonoBehaviour {

    public int Stage { get; private set; }

    private GameObject m_goCheck;

    public void Init(int nStage, bool bCurrentStage, bool bCleard, EventDelegate.Callback callBack)
    {
        Stage = nStage;
        UILabel lbFloor = transform.Find("UI_Current/Lb_Floor").GetComponent<UILabel>();
        lbFloor.text = nStage.ToString() + "층";

        m_goCheck = transform.Find("Sp_Check").gameObject;
        m_goCheck.SetActive(bCurrentStage);

        GameObject goCurrentStage = transform.Find("UI_Current").gameObject;
        goCurrentStage.SetActive(bCurrentStage);

        GameObject goCleared = transform.Find("Sp_Clear").gameObject;
        goCleared.SetActive(bCleard);
        GameObject goLock = transform.Find("Sp_Lock").gameObject;
        // The lock shows only when the floor is neither current nor cleared. A floor that is both
        // current and cleared shows the check, the current panel and the clear mark together.
        goLock.SetActive(!bCurrentStage && !bCleard);

        UIButton btCallBack = GetComponent<UIButton>();
        EventDelegate.Set(btCallBack.onClick, callBack);
    }
}
