/*
 * When the Sp_Down alpha tween finishes, the BattleEnd component registered with SceneManager is
 * hidden.
 */
using UnityEngine;

public class UI_BattleEnd : BaseUIComponent
{
    private void Awake()
    {
        TweenAlpha alpha = transform.Find("Sp_Down").GetComponent<TweenAlpha>();

        EventDelegate.Set(alpha.onFinished, SetNextStep);
    }

    private void SetNextStep()
    {
        SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.BattleEnd).gameObject.SetActive(false);
    }
}
