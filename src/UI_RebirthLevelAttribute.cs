/*
 * Shows the player's rebirth level with progress toward the next one, the player's value for each
 * attribute-affect type, and a scrolling list of the attribute each rebirth level grants. Init,
 * run from Awake, caches the table and level label, wires the back button and hides the panel.
 * OnOpen slows game time, fills the header and attribute slots, and sizes the table; OnClose hides
 * the panel and restores time. Each table row is a UI_RebirthLevelAttribute_Content that finds its
 * icon in DicAffectCode and shows a block overlay on levels the player has not reached.
 */
using UnityEngine;
using System.Collections.Generic;
using StringKeyInt = System.Collections.Generic.KeyValuePair<eAffectCode, string>;

public class UI_RebirthLevelAttribute : BaseUIComponent
{
	private const string OBJECT_PATH_UI_TABLE		= "UI_AttributeList/UI_Table";
	private const string OBJECT_PATH_LB_LEVEL		= "UI_RebirthLevel/Lb_Level";
	private const string OBJECT_PATH_UI_ATTRIBUTE	= "UI_RebirthLevel/UI_Attribute";
	private const string OBJECT_PATH_BACK_BUTTON	= "UI_Title/Bt_Back";
	private const string OBJECT_PATH_UI_INFO		= "UI_Content{0}/UI_Info";
	private const string OBJECT_PATH_SP_ICON		= "Sp_Icon";
	private const string OBJECT_PATH_LB_ATTRIBUTE	= "Lb_Attribute";
	private const string OBJECT_PATH_LB_VALUE		= "Lb_Value";

	/// <summary>
	/// Maps an attribute code's text name to its eAffectCode and icon sprite name. Lookups use the
	/// indexer, so a name missing from this table throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<string, StringKeyInt> DicAffectCode = new Dictionary<string, StringKeyInt>()
	{
		{ "COIN_GAIN_RATIO",		new StringKeyInt( eAffectCode.COIN_GAIN_RATIO,		"icon_coin_up" )		},
		{ "GOLD_GAIN_RATIO",		new StringKeyInt( eAffectCode.GOLD_GAIN_RATIO,		"icon_gold_up" )		},
		{ "ATTACK_UP_ALL_RATIO",	new StringKeyInt( eAffectCode.ATTACK_UP_ALL_RATIO,	"icon_attack_up" )		},
		{ "DEFENSE_UP_ALL_RATIO",	new StringKeyInt( eAffectCode.DEFENSE_UP_ALL_RATIO,	"icon_def_up" )			},
		{ "MAX_HP_ALL_RATIO",		new StringKeyInt( eAffectCode.MAX_HP_ALL_RATIO,		"icon_hp_up" )			},
		{ "MONSTOR_LV_REDUCE",		new StringKeyInt( eAffectCode.MONSTOR_LV_REDUCE,	"icon_pet" )			},
		{ "JUMPFLOOR_MAXRATIO_ADD",	new StringKeyInt( eAffectCode.JUMPFLOOR_MAXRATIO_ADD,"up_arrow" )			},
	};

	private InGameManager m_kInGameManager = null;
	private ObteVex.KSTableUtil m_kTableUtill = null;

	private UILabel m_kRLvLabel = null;

	public void	Awake()
	{
		Init();
	}

	private void Init()
	{
		Transform kTransform = null;
		GameObject kGameObject = null;
		UIButton kUIButton = null;

		m_kInGameManager = InGameManager.instance;

		kTransform = this.transform.FindChild( OBJECT_PATH_UI_TABLE );
		kGameObject = kTransform.gameObject;
		m_kTableUtill = kGameObject.AddComponent< ObteVex.KSTableUtil >();

		kTransform = this.transform.FindChild( OBJECT_PATH_LB_LEVEL );
		m_kRLvLabel = kTransform.GetComponent<UILabel>();

		kTransform = this.transform.FindChild( OBJECT_PATH_BACK_BUTTON );
		kUIButton = kTransform.GetComponent< UIButton >();
		// EventDelegate.Add appends rather than replaces, and Init runs only once from Awake, so a
		// single close handler is registered.
		EventDelegate.Add( kUIButton.onClick, delegate ()
		{
			OnClose();
		});

		SetActiveGameObject( false );
	}

	public void OnOpen()
	{
		// If the game manager refuses access, nothing opens and the time scale stays as it was.
		if( m_kInGameManager.CanAccessState() == false )
			return;

		m_kInGameManager.SlowTimeScale( true );

		SetActiveGameObject( true );

		PlayerInfo kPlayerInfo = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX];
		long nLevel = kPlayerInfo.m_RebirthLevel;
		// The reborn table is indexed by the current level, so that row's m_NextExp is the target
		// for reaching the next level.
		long nNextExp = CDataManager.m_LevelUpRebornDataList[ (int)nLevel ].m_NextExp;

		// Example: level 3 with 250 of 1000 exp shows '3 (25.00%)'; multiplying by 100.0f makes
		// the division floating point.
		m_kRLvLabel.text = string.Format( "{0} ({1:0.00}%)", nLevel, kPlayerInfo.m_RebirthExp * 100.0f / nNextExp );


		Transform kTransform = this.transform.FindChild( OBJECT_PATH_UI_ATTRIBUTE );
		AttributeAffect kAttributeAffect = null;
		Transform kContentTransform = null;
		UISprite kUISprite = null;
		UILabel kUILabel = null;
		int nRlIndex = 0;
		string sKeyValue = string.Empty;

		string sStatName = string.Empty;

		// Enum.GetValues yields values in numeric order, and the n-th value fills UI_Content{n},
		// so the layout needs one slot for each enum value.
		foreach( EAttributeAffect enumAffect in System.Enum.GetValues( typeof( EAttributeAffect ) ) )
		{
			kAttributeAffect = kPlayerInfo.GetAttributeAffect( enumAffect );
			sKeyValue = string.Format( OBJECT_PATH_UI_INFO, nRlIndex );
			kContentTransform = kTransform.FindChild( sKeyValue );

			kUISprite = kContentTransform.FindChild( OBJECT_PATH_SP_ICON ).GetComponent<UISprite>();
			sStatName = kAttributeAffect.Code.ToString();
			// The icon comes from the affect's code name; the label text comes from the affect's
			// own data.
			kUISprite.spriteName = DicAffectCode[ sStatName ].Value;

			kUILabel = kContentTransform.FindChild( OBJECT_PATH_LB_ATTRIBUTE ).GetComponent<UILabel>();
			kUILabel.text = kAttributeAffect.Data.text;

			kUILabel = kContentTransform.FindChild( OBJECT_PATH_LB_VALUE ).GetComponent<UILabel>();
			kUILabel.text = string.Format( "{0}%", kAttributeAffect.Value );

			++nRlIndex;
		}

		// 창설 보상 UI Content
		int nCount = CDataManager.m_LevelUpRebornDataList.Count - 1;
		// Entry 0 of the reborn table gets no row. With 11 entries the table has 10 rows, and
		// InitContent shifts each real index up by one, so the rows show levels 1 to 10.
		m_kTableUtill.SetInit( InitContent, nCount );
	}

	private void InitContent( GameObject kObject, int nWrapIndex, int nRealIndex )
	{
		UI_RebirthLevelAttribute_Content kContent = kObject.GetComponent< UI_RebirthLevelAttribute_Content >();

		if( kContent == null )
		{
			kContent = kObject.AddComponent< UI_RebirthLevelAttribute_Content >();
		}

		int nIndex = nRealIndex + 1;

		kContent.Init( CDataManager.m_LevelUpRebornDataList[ nIndex ], nIndex );
	}

	public void OnClose()
	{
		SetActiveGameObject( false );

		// Undoes the slowdown started in OnOpen.
		m_kInGameManager.SlowTimeScale( false );
	}
}

/// <summary>
/// One row of the rebirth table: Awake caches its widgets and Init fills them, so Init relies on
/// Awake having run first.
/// </summary>
public class UI_RebirthLevelAttribute_Content : MonoBehaviour
{
	private const string OBJECT_PATH_UI_INFO			= "UI_Info";
	private const string OBJECT_PATH_SP_ICON			= "Sp_Icon";
	private const string OBJECT_PATH_LB_LEVEL			= "Lb_Level/Lb_LevelValue";
	private const string OBJECT_PATH_LB_ATTRIBUTE		= "Lb_Attribute";
	private const string OBJECT_PATH_LB_VALUE			= "Lb_Value";
	private const string OBJECT_PATH_SP_BLOCK			= "Sp_Block";

	private UISprite	m_kIconSprite;

	private UILabel		m_kLevelLabel;
	private UILabel		m_kAttributeLabel;
	private UILabel		m_kValueLabel;

	private GameObject	m_kBlockObject;

	void Awake()
	{
		Transform		kTransform = null;

		kTransform		= this.transform.FindChild(	OBJECT_PATH_UI_INFO );

		m_kIconSprite = kTransform.FindChild( OBJECT_PATH_SP_ICON ).GetComponent< UISprite >();

		m_kLevelLabel = kTransform.FindChild( OBJECT_PATH_LB_LEVEL ).GetComponent< UILabel >();
		m_kAttributeLabel = kTransform.FindChild( OBJECT_PATH_LB_ATTRIBUTE ).GetComponent< UILabel >();
		m_kValueLabel = kTransform.FindChild( OBJECT_PATH_LB_VALUE ).GetComponent< UILabel >();

		m_kBlockObject  = this.transform.FindChild( OBJECT_PATH_SP_BLOCK ).gameObject;
	}

	public void Init( LevelUpRebornData kLevelUpRebornData, int nIndex )
	{
		// The attribute name selects the icon and enum code; the code's integer value fetches the
		// affect text from CDataManager.
		KeyValuePair<eAffectCode, string>		kDicData = UI_RebirthLevelAttribute.DicAffectCode[ kLevelUpRebornData.m_Attribute ];
		int										nAtributeCode = (int)kDicData.Key;
		AffectData								kAffectData = CDataManager.GetAffect( nAtributeCode );

		m_kIconSprite.spriteName = kDicData.Value;
		m_kLevelLabel.text = nIndex.ToString ();
		m_kAttributeLabel.text = kAffectData.text;
		m_kValueLabel.text = string.Format( "{0}%", kLevelUpRebornData.m_AttributeValue );

		// 플레이어의 창설 레벨
		PlayerInfo		kPlayerInfo = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX];
		long			nRebirthLevel = kPlayerInfo.m_RebirthLevel;

		// Levels up to the player's rebirth level show as unlocked. Example: at level 3, rows 1 to
		// 3 hide the block and rows from 4 on show it.
		if( nIndex <= nRebirthLevel )
		{
			m_kBlockObject.SetActive( false );
		}
		else
		{
			m_kBlockObject.SetActive( true );
		}
	}
}
