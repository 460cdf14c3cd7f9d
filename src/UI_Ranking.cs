/*
 * Controls the ranking popup. Show activates the panel and stores the close callback. It then
 * calls SetState to build the group list from InGameManager.m_CurGroupRankers and scroll it near
 * the player's rank, fills the player's own info from m_MyRankers, and plays a scale-in tween. The
 * table calls InitContentMyGrade_Rank for each visible row; that method adds row components on
 * first use and keeps them so OnDestroy can remove them. Close requests, from the button or
 * Escape, first close an open reward popup and only otherwise hide the panel and run the stored
 * callback.
 */
using UnityEngine;
using System.Collections.Generic;
using blame_messages;
using System;
using CalleTix;
using ObteVex;

public class UI_Ranking : BaseUIComponent
{
	//-------- Define,Enum,Struct --------//
	private enum eSTATE : byte
	{
		GRADERANKING=0,
		MYGRADERANKING,
		ZONE,
		NATION,
		
		/// <summary>
		/// MAX is the starting value of m_eSTATE and means no tab has been chosen yet.
		/// </summary>
		MAX
	}
	
	//-------- Variable --------//
	private Action		m_onCallbackClose;
	
	private eSTATE		m_eSTATE		= eSTATE.MAX;
	
	private List<RankingInfo>	m_RankingInfos	= new List<RankingInfo>();
	/// <summary>
	/// Row components created by the table callbacks; OnDestroy destroys their GameObjects.
	/// </summary>
	private List<UI_Ranking_Contents> m_MyGradeRankingContents = new List<UI_Ranking_Contents>();
	private List<UI_Ranking_Contents> m_GradeRankingContents = new List<UI_Ranking_Contents>();
	
	// 탭
	private TweenScale	m_TweenScale;
	private UIButton	m_btTabMyGradeRanking;
	private GameObject	m_goActiveTabMyGradeRanking;
	private UIButton	m_btTabGradeRanking;
	private GameObject	m_goActiveTabGradeRanking;

	// 대회 정보
	private UISprite	m_titleGradeIco;
	private UILabel		m_titleGradeName;

	// 내 그룹 랭킹 관련
	private KSTableUtil m_tableMyGradeRanking;
	private UILabel			m_lbRank;
	private UILabel			m_lbName;
	private UILabel			m_lbBestfloor;

	// 전체 등급 랭킹 관련
	private KSTableUtil m_tableGradeRanking;
	private UILabel			m_lbGrade;
	private UILabel			m_lbPeople_num;
	private UILabel			m_lbRate;
	private UILabel			m_lbGradeTopfloor;

	// 내 정보
	private long		m_nMyRank;
	private UILabel		m_lbMyrank;
	private UILabel		m_lbMyrankinfo;
	private UILabel		m_lbUprankinfo;
	private UISprite	m_spGrageIco;

	// 랭킹 보상
	private UI_RankingRewardInfo m_uiRankingRewardInfo;

	//-------- Function --------//
	
	void Awake()
	{
		// Caches widgets from fixed child paths, attaches a KSTableUtil to the group table and
		// writes localized header texts. It then deactivates the popup so it stays hidden until
		// Show.
		Transform _trPanel = base.transform.FindChild("Panel");
		Transform _tr = _trPanel;

		m_TweenScale = UI_Menu.GetTweener<TweenScale>(_trPanel);

		UIButton btClose =_trPanel.FindChild("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(btClose.onClick, ClickClose);

		_tr = _trPanel.FindChild("Title");
		m_titleGradeIco = _tr.FindChild("Sp_gradeIco").GetComponent<UISprite>();
		m_titleGradeName = _tr.FindChild("Lb_gradeName").GetComponent<UILabel>();

		// 내 그룹 랭킹 관련
		m_tableMyGradeRanking = _trPanel.FindChild("UI_MyGradeRank/Tb_MyGradeRank").gameObject.AddComponent<KSTableUtil>();
		_tr = m_tableMyGradeRanking.transform.parent.transform;
		_tr.FindChild("Header/Lb_rank").GetComponent<UILabel>().text	= CDataManager.m_LocalText["rank_index"];
		_tr.FindChild("Header/Lb_name").GetComponent<UILabel>().text	= CDataManager.m_LocalText["name"];
		_tr.FindChild("Header/Lb_bestfloor").GetComponent<UILabel>().text	= CDataManager.m_LocalText["top_floor"];
		
		_tr = _trPanel.FindChild("MyInfo");
		m_lbMyrank		= _tr.FindChild("Lb_Myrank").GetComponent<UILabel>();
		m_lbMyrankinfo	= _tr.FindChild("Lb_Myrankinfo").GetComponent<UILabel>();
		m_lbUprankinfo	= _tr.FindChild("Lb_uprankinfo").GetComponent<UILabel>();
		m_spGrageIco	= _tr.FindChild("Sp_gradeIco").GetComponent<UISprite>();

		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// DestroyImmediate removes the row objects at once, and the lists are then nulled.
	/// </summary>
	void OnDestroy()
	{
		if( m_RankingInfos != null )
		{
			m_RankingInfos.Clear();
		}
		m_RankingInfos = null;

		if( m_MyGradeRankingContents != null )
		{
			for( int i = 0; i < m_MyGradeRankingContents.Count; ++i )
			{
				DestroyImmediate( m_MyGradeRankingContents[i].gameObject );
			}
		}
		m_MyGradeRankingContents = null;

		if( m_GradeRankingContents != null )
		{
			for( int i = 0; i < m_GradeRankingContents.Count; ++i )
			{
				DestroyImmediate( m_GradeRankingContents[i].gameObject );
			}
		}
		m_GradeRankingContents = null;
	}

	void Update()
	{
		if( Input.GetKeyDown(KeyCode.Escape) )
		{
			ClickClose();
		}
	}

	/////////////////////////////////////////////////////////////////////////////////////////

	void ClickClose()
	{
		// An open reward popup is closed on its own first; a second close request then hides this
		// panel.
		if( m_uiRankingRewardInfo != null && m_uiRankingRewardInfo.gameObject.activeSelf )
		{
			m_uiRankingRewardInfo.ClickClose();
		}
		else
		{
			Hide( false, m_onCallbackClose );
		}
	}

	/// <summary>
	/// Rebuilds the title, and for MYGRADERANKING the group table, on every call. The stored state
	/// only records the last request and never skips the rebuild. Any other state leaves the group
	/// table hidden.
	/// </summary>
	void SetState(eSTATE _estate)
	{
		SetTitleMyGrade();

		m_tableMyGradeRanking.transform.parent.transform.gameObject.SetActive(false);

		switch(_estate)
		{
		case eSTATE.MYGRADERANKING:
			m_tableMyGradeRanking.transform.parent.transform.gameObject.SetActive(true);

			// The row count is the number of group rankers, and each row is filled through
			// InitContentMyGrade_Rank.
			m_tableMyGradeRanking.SetInit(InitContentMyGrade_Rank, InGameManager.instance.m_CurGroupRankers.Count);
			Vector3 gradeVecter = m_tableMyGradeRanking.WrapContent.transform.localPosition;
			Vector3 gradeVecter2;
			gradeVecter2 = new Vector3(gradeVecter.x,  143 , m_tableMyGradeRanking.WrapContent.transform.localPosition.z);
			// Target scroll y stays 143 for ranks 1 to 3. With at least three rows below the
			// player it is itemSize*(rank-1). Otherwise it is 143 when fewer than seven rows
			// exist, else itemSize*(Count-7)+143. For example, with 20 rows, rank 10 gives
			// itemSize*9 and rank 19 gives itemSize*13+143.
			if(InGameManager.instance.m_MyRankers.rank>3)
			{
				if(InGameManager.instance.m_CurGroupRankers.Count-InGameManager.instance.m_MyRankers.rank >= 3)
				{
					gradeVecter2.y = m_tableMyGradeRanking.WrapContent.itemSize * (InGameManager.instance.m_MyRankers.rank - 1);
				}
				else if(InGameManager.instance.m_CurGroupRankers.Count<7)
				{
					gradeVecter2.y = 143;
				}
				else
				{
					int cnt = InGameManager.instance.m_CurGroupRankers.Count - 7;
					gradeVecter2.y = m_tableMyGradeRanking.WrapContent.itemSize * cnt + 143;
				}
			}
			SpringPanel.Begin (m_tableMyGradeRanking.Spring_Panel.gameObject, gradeVecter2, 8f);//설정한 위치로 부드럽게 이동
			m_tableMyGradeRanking.WrapContent.SortBasedOnScrollMovement();
			m_tableMyGradeRanking.WrapContent.SetInitPosition();
			m_tableMyGradeRanking.WrapContent.WrapContent();
			m_tableMyGradeRanking.WrapContent.InitChild();
			break;
		case eSTATE.GRADERANKING:
			break;
		}
		
		if( m_eSTATE == _estate )
			return;
		
		m_eSTATE = _estate;
	}

	/// <summary>
	/// The sprite name is built from the grade number; for example, grade 3 gives f_rank_group_3.
	/// </summary>
	void SetTitleMyGrade()
	{
		m_titleGradeIco.spriteName = string.Format("f_rank_group_{0}", (int)InGameManager.instance.m_MyRankers.grade_number );
		m_titleGradeName.text = InGameManager.instance.m_MyRankers.grade_name;
	}

	/// <summary>
	/// The percentile is rank divided by total rankers, times 100, shown with three decimals: rank
	/// 25 of 1000 gives 2.500. The division is done in float, so a total of zero yields infinity,
	/// or NaN for rank 0, rather than an exception.
	/// </summary>
	void SetMyInfo( RankerInfo myInfo )
	{
		m_spGrageIco.spriteName = string.Format("f_rank_group_{0}", (int)myInfo.grade_number );

		m_lbMyrank.text = myInfo.rank + CDataManager.m_LocalText["rank_order"];
		float rate = (float)myInfo.rank/myInfo.total_rankers_count*100;
		string rateStr = rate.ToString("N3");
		m_lbMyrankinfo.text = CDataManager.m_LocalText["highrank"] + " " + rateStr + "%";
	}
	
	/// <summary>
	/// _nRealIndex indexes m_CurGroupRankers, and the shown rank is that index plus one. A row is
	/// flagged as the player's own when its name equals the local player's name. A component is
	/// added only when the GameObject has none yet, so a row object passed again keeps its
	/// component and is listed once.
	/// </summary>
	void InitContentMyGrade_Rank(GameObject _go, int _nWrapIndex, int _nRealIndex)
	{
		PlayerInfo info = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
		string myName = info.strName;
		
		UI_Ranking_Contents contents = _go.GetComponent<UI_Ranking_Contents>();
		if( contents == null )
		{
			contents = _go.AddComponent<UI_Ranking_Contents>();
			contents.InitMyGradeRank_Contents();
			m_MyGradeRankingContents.Add( contents );
		}
		if( info.strName.Equals(InGameManager.instance.m_CurGroupRankers[_nRealIndex].name) )
		{
			contents.SetMyGradeRank( InGameManager.instance.m_CurGroupRankers[_nRealIndex], true, _nRealIndex+1 );
		}
		else 
		{
			contents.SetMyGradeRank( InGameManager.instance.m_CurGroupRankers[_nRealIndex], false, _nRealIndex+1 );
		}
	}

	/// <summary>
	/// Same pattern for the per-grade table. The row whose index equals the player's grade_number
	/// is highlighted, so grade numbers must match indexes of m_GroupRankers. New components go
	/// into m_MyGradeRankingContents and are destroyed with that list in OnDestroy.
	/// </summary>
	void InitContentGrade_Rank(GameObject _go, int _nWrapIndex, int _nRealIndex)
	{
		UI_Ranking_Contents contents = _go.GetComponent<UI_Ranking_Contents>();
		if (contents == null)
		{
			contents = _go.AddComponent<UI_Ranking_Contents>();
			contents.InitGradeRank_Contents();
			m_MyGradeRankingContents.Add( contents );
		}
		if((int)InGameManager.instance.m_MyRankers.grade_number == _nRealIndex)
		{
			contents.SetGradeRank(InGameManager.instance.m_GroupRankers[_nRealIndex], true);
		}
		else 
		{
			contents.SetGradeRank(InGameManager.instance.m_GroupRankers[_nRealIndex], false);
		}
	}

	void ClickRecv()
	{
		NetworkManager.instance.networkSender.SendPvpRankReward();
	}

	/// <summary>
	/// The reward popup is obtained from SceneManager once and reused; ClickClose and Hide act on
	/// it when it exists.
	/// </summary>
	void ClickRewardList()
	{
		if( m_uiRankingRewardInfo == null )
		{
			m_uiRankingRewardInfo = (UI_RankingRewardInfo)SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.RankingRewardInfo );
		}
		m_uiRankingRewardInfo.Show();
	}

	/////////////////////////////////////////////////////////////////////////////////////////
	// Public funciton
	// 호출되는 함수
	/////////////////////////////////////////////////////////////////////////////////////////

	public void Show(Action _onClose)
	{
		// Calling Show while already visible does nothing, so the callback from the first call is
		// kept.
		if( gameObject.activeSelf == true )
			return;
		gameObject.SetActive(true);
		
		m_onCallbackClose = _onClose;
        SetState(eSTATE.MYGRADERANKING);
		SetMyInfo ( InGameManager.instance.m_MyRankers );

		// Scale starts at zero and is forced to one when the tween finishes, so the panel ends at
		// full size.
		m_TweenScale.transform.localScale = Vector3.zero;
		UI_Menu.PlayTweenScale( m_TweenScale, delegate() {		m_TweenScale.transform.localScale = Vector3.one;		} );
	}

	/// <summary>
	/// When the panel is already hidden, Hide returns without running _onFinish. With _immediate
	/// the reward popup is hidden too; otherwise it is left as it is.
	/// </summary>
	public void Hide(bool _immediate=false, Action _onFinish=null)
	{
		if( gameObject.activeSelf == false )
			return;

		if( _immediate )
		{
			if( m_uiRankingRewardInfo != null )
			{
				m_uiRankingRewardInfo.Hide();
			}
		}

		gameObject.SetActive(false);
		
		if (_onFinish != null)
		{
			_onFinish();
		}
	}
	
	/////////////////////////////////////////////////////////////////////////////////////////
	
	// RankingInfo
	public void SetRanking( RankingListRepl _message )
	{
	}

	public void SetStageRanking( RankerInfo myInfo )
	{

	}

	public void SetRecvRewardResult( ErrorCode _code )
	{
	}

	/////////////////////////////////////////////////////////////////////////////////////////
}
