/*
 * Shows a strip of three floor markers around the local player's current floor, lighting the
 * current circle and placing boss icons on floors that are multiples of three. Awake caches the
 * labels, circles, effects and boss icons and hides both icons. Init must then be called to read
 * the floor and lay the strip out. Floor 1 is a special case: there the current floor sits in the
 * first circle rather than the second.
 */
using UnityEngine;

public class UI_InGameFloor : BaseUIComponent {
    UISprite m_sp1Circle;
    UISprite m_sp2Circle;
    UISprite m_sp1F_Eff;
    UISprite m_sp2F_Eff;
    UISprite m_spCurBossIcon;
    UISprite m_spNextBossIcon;
    UILabel[] m_lbFloors;
    GameObject m_1F;
    GameObject m_OtherF;

    void Awake()
    {
        // Labels 0 to 2 belong to Sp_CirCle0, Sp_CirCle1 and Sp_CirCle2, in that order.
        m_lbFloors = new UILabel[3];

        for (int i = 0; i < m_lbFloors.Length; ++i)
        {
            m_lbFloors[i] = transform.FindChild("Sp_CirCle" + i + "/Lb_Floor").GetComponent<UILabel>();
        }

        m_sp1Circle = transform.FindChild("Sp_CirCle0").GetComponent<UISprite>();
        m_sp2Circle = transform.FindChild("Sp_CirCle1").GetComponent<UISprite>();
        m_sp1F_Eff = transform.FindChild("Sp_CirCle0/Sp_Eff").GetComponent<UISprite>();
        m_sp2F_Eff = transform.FindChild("Sp_CirCle1/Sp_Eff").GetComponent<UISprite>();

        m_spCurBossIcon = transform.FindChild("Sp_CirCle1/Sp_Boss").GetComponent<UISprite>();
        m_spNextBossIcon = transform.FindChild("Sp_CirCle2/Sp_Boss").GetComponent<UISprite>();

        m_1F = transform.FindChild("UI_1F").gameObject;
        m_OtherF = transform.FindChild("UI_OtherF").gameObject;

        m_spCurBossIcon.gameObject.SetActive(false);
        m_spNextBossIcon.gameObject.SetActive(false);
    }

    public void Init()
    {
        // On floor 1 the labels read 1, 2, 3 and the first circle is lit.
        if (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_CurFloor == 1)
        {


            for (int i = 0; i < m_lbFloors.Length; ++i)
            {
                m_lbFloors[i].text = (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_CurFloor + i).ToString();
            }

            
            m_lbFloors[0].gameObject.transform.localPosition = new Vector3(-1.0f, 0, 0);
            m_lbFloors[1].gameObject.transform.localPosition = new Vector3(0, 0, 0);


            m_sp1Circle.spriteName = "floor_on";
            m_sp2Circle.spriteName = "floor_off";

            m_1F.SetActive(true);
            m_sp1F_Eff.gameObject.SetActive(true);

            m_OtherF.SetActive(false);
            m_sp2F_Eff.gameObject.SetActive(false);


            // Here the third circle holds floor 3, and (1 + 2) % 3 is 0, so the next-boss icon
            // shows.
            if ((PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_CurFloor + 2) % 3 == 0) {
                m_spNextBossIcon.gameObject.SetActive(true);
            }
            else{
                m_spNextBossIcon.gameObject.SetActive(false);
            }


        }
        else
        {
            // Other floors put the current floor in the middle circle: floor 5 gives 4, 5, 6.
            for (int i = 0; i < m_lbFloors.Length; ++i)
            {
                m_lbFloors[i].text = (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_CurFloor - 1 + i).ToString();
            }

            m_sp1Circle.spriteName = "floor_off";
            m_sp2Circle.spriteName = "floor_on";

            m_OtherF.SetActive(true);
            m_sp2F_Eff.gameObject.SetActive(true);

            m_1F.SetActive(false);
            m_sp1F_Eff.gameObject.SetActive(false);

            // The third circle holds floor + 1, so floor 5 shows the next-boss icon because 6 is a
            // multiple of three.
            if ((PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_CurFloor + 1) % 3 == 0) {
                m_spNextBossIcon.gameObject.SetActive(true);
            }
            else {
                m_spNextBossIcon.gameObject.SetActive(false);
            }

        }


        // The current-boss icon sits on the second circle, which holds the current floor outside
        // floor 1.
        if (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_CurFloor % 3 == 0)
        {
            m_spCurBossIcon.gameObject.SetActive(true);

        }
        else
        {
            m_spCurBossIcon.gameObject.SetActive(false);
        }



        // Hides the third label exactly when the next-boss icon was just shown, so the icon stands
        // in for the number. Floor 2 hides it because 3 is a boss floor, floor 1 hides it for the
        // same reason, and floor 4 keeps it.
        if ((PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_CurFloor + 1) % 3 == 0)
        {
            m_lbFloors[2].gameObject.SetActive(false);
        }
        else if (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_CurFloor == 1)
        {
            m_lbFloors[2].gameObject.SetActive(false);
        }
        else
        {
            m_lbFloors[2].gameObject.SetActive(true);
        }

    }


}
