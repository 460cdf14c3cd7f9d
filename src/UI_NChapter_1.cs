/*
 * Builds a chapter's stage map from up to ten MapData entries: nine normal stages plus a boss in
 * slot nine, each bound to a fixed UI_Stage0N child. A first pass caches every slot's widgets into
 * StageInfo objects and hides their optional parts. A second pass labels each stage, starts a
 * looping scale pulse, and wires its buttons to the caller's ClickStage callback. It also marks
 * the first uncleared stage as in progress, marks cleared ones as done, and shows earned stars.
 * One icon variant, picked from the chapter's theme index, is used for every slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_NChapter : BaseUIComponent
{
    /// <summary>
    /// Callback that Init attaches to each stage's buttons; it receives that stage's MapData.
    /// </summary>
    public delegate void ClickStage(MapData mapData);

    UIButton m_btInven;
    UIButton m_btSkill;

    /// <summary>
    /// Index of the first uncleared map, or -1 when every map is cleared.
    /// </summary>
    int m_NextStageIdx = 0;
    /// <summary>
    /// Icon variant used for every stage in the chapter, derived from the theme index.
    /// </summary>
    int m_IconIdx = 0;

    /// <summary>
    /// Widgets of one stage slot. For the boss slot, m_spStage and m_btBack stay null and the
    /// m_spGoneStage entries are never filled.
    /// </summary>
    class StageInfo
    {
        public UIButton m_bt;
        public UISprite m_btBack;
        public UISprite m_spStage;
        public UISprite m_spStar;
        public UILabel m_lbStarCnt;
        public GameObject m_uiGoingObj;
        public GameObject m_uiGoneObj;
        public UILabel m_lbStage;
        public UIButton[] m_spGoneStage;
        public TweenScale m_tScale;
    }

    /// <summary>
    /// Keys at times 0, 0.5 and 1 with values 0, 1 and 0. Each loop cycle therefore runs from the
    /// tween's from value to its to value and back.
    /// </summary>
    AnimationCurve scaleCurve = new AnimationCurve(new Keyframe(0, 0, 0, 0), new Keyframe(0.5f, 1, 0, 0), new Keyframe(1, 0, 0, 0));

    
    /// <summary>
    /// One entry per slot, in the same order as mapDatas.
    /// </summary>
    List<StageInfo> m_stageInfos = new List<StageInfo>();

    /// <summary>
    /// mapDatas[0] supplies the chapter number, so an empty list throws before any widget is
    /// touched.
    /// </summary>
    public void Init(string strTitle, List<MapData> mapDatas, ClickStage clickStageCallback)
    {              
        int nAreaKey = mapDatas[0].ThemeIndex;

        UILabel lbTitle = transform.Find("Sp_TitleBar/Lb_Value").GetComponent<UILabel>();
        lbTitle.text = string.Format("챕터 {0}. {1}", mapDatas[0].ThemeIndex, strTitle);

        m_btInven = transform.Find("Bt_Inventory").GetComponent<UIButton>();
        EventDelegate.Set(m_btInven.onClick, () =>
            {
                ClickInventory();
            });

        m_btSkill = transform.Find("Bt_Skill").GetComponent<UIButton>();
        EventDelegate.Set(m_btSkill.onClick, () =>
            {
                ClickSkill();
            });
         

        // Ten slots are built regardless of how many maps are passed.
        for (int i = 0; i < 10; ++i)
        {
            StageInfo stageInfo = new StageInfo();
            stageInfo.m_spGoneStage = new UIButton[3];

            m_IconIdx = 0;

            // Themes 1 to 5 give 0, 6 to 10 give 1, and 11 to 15 give 2. For example, 10 / 5 = 2,
            // minus 1 because 10 % 5 == 0, gives 1; for 11, 11 / 5 = 2 with no adjustment.
            if (nAreaKey > 5)
            {
                m_IconIdx = nAreaKey / 5;
                if (nAreaKey % 5 == 0)
                {
                    m_IconIdx -= 1;
                }
            }

            // Slots 0 to 8 have three icon variants. Every variant is hidden first, then only the
            // chosen one is turned back on.
            if(i < 9)
            {
                for(int j = 0; j < 3; j++)
                {
                    transform.Find("UI_Stage0" + i + "/Sp_Stage" + j).gameObject.SetActive(false);
                    transform.Find("UI_Stage0" + i + "/Sp_StageOn" + j).gameObject.SetActive(false);

                    stageInfo.m_spGoneStage[j] = transform.Find("UI_Stage0" + i + "/UI_Gone/Sp_Stage" + j).GetComponent<UIButton>();
                    stageInfo.m_spGoneStage[j].gameObject.SetActive(false);
                }

                //스테이지 아이콘
                stageInfo.m_spStage = transform.Find("UI_Stage0" + i + "/Sp_Stage" + m_IconIdx).GetComponent<UISprite>();
                stageInfo.m_spStage.gameObject.SetActive(true);

                //스테이지 버튼
                stageInfo.m_bt = transform.Find("UI_Stage0" + i + "/Sp_StageOn" + m_IconIdx).GetComponent<UIButton>();
                stageInfo.m_btBack = stageInfo.m_bt.transform.Find("Sp_Back").GetComponent<UISprite>();
                // The tween is added to the button's backdrop at runtime and configured in the
                // second pass.
                stageInfo.m_tScale = stageInfo.m_btBack.gameObject.AddComponent<TweenScale>();
                stageInfo.m_bt.gameObject.SetActive(false);
            }
            else
            {
                // The boss slot has one fixed button, and its tween scales the button itself.
                stageInfo.m_bt = transform.Find("UI_Stage0" + i + "/Sp_Stage").GetComponent<UIButton>();
                stageInfo.m_tScale = stageInfo.m_bt.gameObject.AddComponent<TweenScale>();
            }


            //획득한 별
            stageInfo.m_spStar = transform.Find("UI_Stage0" + i + "/Sp_Star").GetComponent<UISprite>();
            stageInfo.m_lbStarCnt = transform.Find("UI_Stage0" + i + "/Sp_Star/Lb_Value").GetComponent<UILabel>();
            stageInfo.m_spStar.gameObject.SetActive(false);
            stageInfo.m_lbStarCnt.gameObject.SetActive(false);

            //몇스테이지 인지
            stageInfo.m_lbStage = transform.Find("UI_Stage0" + i + "/Lb_Stage").GetComponent<UILabel>();

            //진행중
            stageInfo.m_uiGoingObj = transform.Find("UI_Stage0" + i + "/UI_Going").gameObject;
            stageInfo.m_uiGoingObj.SetActive(false);

            //완료됨
            stageInfo.m_uiGoneObj = transform.Find("UI_Stage0" + i + "/UI_Gone").gameObject;
            stageInfo.m_uiGoneObj.SetActive(false);

            m_stageInfos.Add(stageInfo);
        }
       

        m_NextStageIdx = GetNextPlayableStageIdx(mapDatas);

        for (int i = 0; i < mapDatas.Count; i++)
        {

            // Maps past the tenth have no slot and are ignored.
            if (i > 9)
            {
                break;
            }

            // Declared inside the loop so each click lambda below captures its own map.
            MapData mapData = mapDatas[i];

            if (i < 9)
            {
                // The label shows theme and position; for example, theme 3 at index 4 gives "3-5".
                m_stageInfos[i].m_lbStage.text = mapData.ThemeIndex + "-" + (i + 1);
            }
            else
            {
                m_stageInfos[i].m_lbStage.text = "BOSS";
            }

            Debug.Log(i + "th map.IsClear = " + mapDatas[i].IsClear);
                
          mapData.IsOpen = true;

          if (mapData.IsOpen)
          {
              // The gone-stage button sits under UI_Gone. It is enabled and wired for every normal
              // stage but is visible only once UI_Gone is turned on for a cleared stage.
              if (m_stageInfos[i].m_spGoneStage != null && i<9)
              {
                  m_stageInfos[i].m_spGoneStage[m_IconIdx].gameObject.SetActive(true);
                  EventDelegate.Set(m_stageInfos[i].m_spGoneStage[m_IconIdx].onClick, () => {
                     clickStageCallback(mapData);
                  });
              }


              m_stageInfos[i].m_bt.gameObject.SetActive(true);

              if (i < 9)
              {      
                  // Normal stages pulse between scale 0.8 and 1 in a loop. ignoreTimeScale is off,
                  // so the pulse follows Time.timeScale.
                  m_stageInfos[i].m_tScale.from = new Vector3(0.8f, 0.8f, 1f);
                  m_stageInfos[i].m_tScale.to = new Vector3(1f, 1f, 1f);
                  // Smooths the tangent of the curve's middle key, the peak at 0.5.
                  scaleCurve.SmoothTangents(1, 0f);                  
                  m_stageInfos[i].m_tScale.animationCurve = scaleCurve;                  
                  m_stageInfos[i].m_tScale.style = UITweener.Style.Loop;
                  m_stageInfos[i].m_tScale.ignoreTimeScale = false;                  
                  m_stageInfos[i].m_tScale.enabled = true;
              }
              else
              {
                  // The boss pulses between 1.05 and 1 only while uncleared. A cleared boss's
                  // tween is not configured here.
                  if (!mapData.IsClear)
                  {
                      m_stageInfos[i].m_tScale.from = new Vector3(1.05f, 1.05f, 1.05f);
                      m_stageInfos[i].m_tScale.to = new Vector3(1f, 1f, 1f);                      
                      scaleCurve.SmoothTangents(1, 0f);
                      m_stageInfos[i].m_tScale.animationCurve = scaleCurve;
                      m_stageInfos[i].m_tScale.style = UITweener.Style.Loop;
                      m_stageInfos[i].m_tScale.ignoreTimeScale = false;
                      m_stageInfos[i].m_tScale.enabled = true;
                  }
              }

              EventDelegate.Set(m_stageInfos[i].m_bt.onClick, () =>
                                {
                                    clickStageCallback(mapData);
                                });

              // m_NextStageIdx is the first uncleared stage, which shows as in progress.
              if (i == m_NextStageIdx)
              {
                  //현재 진행하고 있는 스테이지
                  if (m_stageInfos[i].m_uiGoingObj != null)
                  {
                      m_stageInfos[i].m_uiGoingObj.SetActive(true);
                  }
              }
              else if (mapData.IsClear)
              {
                  //클리어한 스테이지
                  m_stageInfos[i].m_uiGoneObj.SetActive(true);
                  // A cleared normal stage hides its main button, leaving the gone-stage button as
                  // its click target. The boss keeps its button.
                  if (i<9)
                  {
                      m_stageInfos[i].m_bt.gameObject.SetActive(false);
                  }
              }

              //별획득
              int nRankCount = 0;

              // Stars equal the saved rank when the map is cleared and 0 otherwise; for example,
              // rank 3 on a cleared map shows "x3". Maps with no saved rank, or with 0 stars, keep
              // the star widgets hidden.
              if (UserManager.instance.m_CurPlayingCharInfo.m_StageRankDic.ContainsKey(mapData.StageIndex))
              {
                  for (int j = 0; j < UserManager.instance.m_CurPlayingCharInfo.m_StageRankDic[mapData.StageIndex].rank; j++)
                  {
                      if (mapData.IsClear)
                      {
                          nRankCount++;
                      }
                  }

                  if (nRankCount > 0)
                  {
                      m_stageInfos[i].m_lbStarCnt.text = "x" + nRankCount;
                      m_stageInfos[i].m_spStar.gameObject.SetActive(true);
                      m_stageInfos[i].m_lbStarCnt.gameObject.SetActive(true);
                  }

                  Debug.Log("## Rank Point = " + UserManager.instance.m_CurPlayingCharInfo.StarRankPoint);
              }
          }
        } 
    }

    /// <summary>
    /// Index of the first uncleared stage; returns -1 both when none are left and for an empty list.
    /// </summary>
    int GetNextPlayableStageIdx(List<MapData> mapDatas)
    {
        for (int i = 0; i < mapDatas.Count; i++)
        {
            if (!mapDatas[i].IsClear)
            {
                return i;
            }
        }

        return -1;
    }

    void ClickInventory()
    {
        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.Inventory);

    }

    void ClickSkill()
    {

    }

    void ClickSelectStage(int i)
    {
        Debug.Log("Stage Selected stage Index = " + i);
    }
}

/// <summary>
/// Adds nothing; all behavior comes from UI_NChapter.
/// </summary>
public class UI_NChapter_1 : UI_NChapter
{
}
