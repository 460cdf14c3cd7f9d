/*
 * Floating combat text for damage, evasion and healing. Each Show method stores the UI camera,
 * target and height offset, caps the group's local y at 291 and aims the child's TweenPosition.
 * The tween runs from the label's position to that position plus the tween's preset offset. Each
 * also schedules End after two seconds. LateUpdate then pins the group each frame to the screen
 * point above where the character stood when first positioned. End runs the owner's callback and
 * clears that anchor, so the next show captures a new one.
 */
using UnityEngine;

public class UI_DamageGroup : MonoBehaviour
{
    public delegate void EndCallBack();
    public EndCallBack m_EndCallBack = null;

    Vector3 m_OriginPosition = Vector3.zero;

    Camera m_uiCamera = null;
    float m_fHeight = 0;
    CharacterBase m_character = null;

    void LateUpdate()
    {
        if( m_uiCamera != null && m_character != null)
        {
            // UI의 위치는 카메라에서의 거리에 따라 조정되어야 하므로(UICamera에 카메라가 비춰지는 거리가 변경되는것과 같은 효과를 내야 하므로), 매프레임마다 갱신시켜준다.
            SetPosition();
        }
    }
    
    // 데미지 UI 표시하기
    public void ShowDamage(double nDamage, CharacterBase character, bool bIsCritical, eCharacter eCharacter, Camera uiCamera, float fHeight)
    {
        m_uiCamera = uiCamera;
        m_character = character;
        m_fHeight = fHeight;

        // The "Label" child may carry the UILabel itself or hold it on a nested child also named
        // "Label".
        Transform Label = transform.Find("Label");
        UILabel lbLabel = Label.GetComponent<UILabel>();
        if( null == lbLabel) {
            lbLabel = Label.transform.Find("Label").GetComponent<UILabel>();
        }
        lbLabel.text = UI_Menu.NumToUnitStr( nDamage );
        TweenPosition tpPosition = this.transform.GetChild(0).gameObject.GetComponent<TweenPosition>();
        // Caps the vertical position at 291 in the parent's local space so the text cannot start
        // above that height.
        if (transform.localPosition.y > 291)
        {
           
            transform.localPosition = new Vector3( transform.localPosition.x, 291, transform.localPosition.z );

        }
        // The tween's preset to value is treated as an offset and becomes absolute here, so the
        // label rises from where it currently sits.
        tpPosition.from = Label.localPosition;
        tpPosition.to = Label.localPosition +  tpPosition.to;

        Invoke("End", 2.0f);
    }
    // 회피
    public void ShowEvasion(CharacterBase character, eCharacter eCharacter, Camera uiCamera, float fHeight)
    {
        m_uiCamera = uiCamera;
        m_character = character;
        m_fHeight = fHeight;

        Transform Label = transform.GetChild(0);
        TweenPosition tpPosition = Label.GetComponent<TweenPosition>();
        if (transform.localPosition.y > 291)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, 291, transform.localPosition.z);
        }
        tpPosition.from = Label.localPosition;
        tpPosition.to = Label.localPosition + tpPosition.to;

        Invoke("End", 2.0f);
    }

    // 회복 표시
    public void ShowRecovery(double nRecover, CharacterBase character, Camera uiCamera, float fHeight)
    {
        m_uiCamera = uiCamera;
        m_character = character;
        m_fHeight = fHeight;
        Transform Label = transform.GetChild(0);
        UILabel lbLabel = transform.Find("Label").GetComponent<UILabel>();
        lbLabel.text = string.Format("{0} {1}","+", UI_Menu.NumToUnitStr(nRecover) );


        TweenPosition tpPosition = Label.GetComponent<TweenPosition>();
        if (transform.localPosition.y > 291)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, 291, transform.localPosition.z);
        }
        tpPosition.from = Label.localPosition;
        tpPosition.to = Label.localPosition + tpPosition.to;
        // During a boss cutscene, recovery text is hidden and ended at once instead of after two
        // seconds.
        if (CinemaSceneManager.instance.m_bBossCutScenePlaying)
        {
            gameObject.SetActive(false);
            End();
        }
        else
        {
            Invoke("End", 2.0f);
        }
    }
    public void End()
    {
        if (m_EndCallBack != null)
        {
            m_EndCallBack();
        }
        else {
            m_EndCallBack = null;
        }
        // Clearing the anchor makes the next SetPosition capture the character's position afresh.
        m_OriginPosition = Vector3.zero;
    }

    System.Collections.IEnumerator StartAnimation()
    {
        //===========================================
        //대미지에 애니매이션을 넣으려고 부착시켜 놨으나
        //현재는 가만히 있는것이 자연스러워서
        //애니매이션이 실행되지 않도록 코루틴 종료함.
        yield return new WaitForSeconds(0);
        //===========================================
    }

    void SetPosition()
    {
        // The group is hidden during a boss cutscene, but positioning still finishes for this
        // frame.
        if (CinemaSceneManager.instance.m_bBossCutScenePlaying)
        {
            gameObject.SetActive(false);
        }

        // Vector3.zero marks an unset anchor. The character's position is captured once, so the
        // text stays where the hit happened instead of following the character.
        if( m_OriginPosition == Vector3.zero)
        {
            m_OriginPosition = m_character.transform.position;
        }
        // Projects the point m_fHeight above the anchor to main-camera viewport coordinates, then
        // to the UI camera's world space at the same viewport spot. Dropping z keeps the text on
        // the UI plane.
        Vector3 uiPoint = m_uiCamera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(m_OriginPosition + new Vector3(0, m_fHeight, 0)));
        Vector3 vecNew = new Vector3(uiPoint.x, uiPoint.y, 0);

        transform.position = vecNew;
    }
}
