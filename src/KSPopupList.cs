/*
 * Builds an NGUI drop-down. A base button toggles a list of cloned content buttons that stretch
 * and fade open, and each button is bound to a KSPopupContentDataBase entry. Clicking an entry
 * runs its callback for its current direction, copies it onto the base button as the current
 * selection, then flips its direction, so clicking the same entry again runs the other callback.
 * Init must run after Awake has found the template children and before any list button is clicked,
 * because the content dictionary is filled there.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// KSPopupContentDataBase를 생성하여 KSPopupList에서 사용한다.
/// Callback에 의존하지 않고 현재의 KSPopupContentDataBase의 상태를 직접 읽어서 사용할 수도 있다.
/// 단, Callback과 혼용할 때에는 Callback이 먼저 실행됨에 주의해야 한다.
/// </summary>

public class KSPopupContentDataBase
{
	/// <summary>
	/// Order is not assigned here, so it starts at UP, the enum's zero value.
	/// </summary>
	public KSPopupContentDataBase(string strText, bool bUseVectorImage, EventDelegate.Callback callback_UpState, EventDelegate.Callback callback_DownState)
	{
		m_strValue				= strText;
		m_bUseVectorImage	= bUseVectorImage;
		m_callback_Down		= callback_DownState;
		m_callback_Up			= callback_UpState;
	}

	private KSPopupList.eVECTOR m_eOrder;
	private string m_strValue	= string.Empty;
	public string Value
	{
		get { return m_strValue; }
	}

	public KSPopupList.eVECTOR Order
	{
		get { return m_eOrder; }
	}

	private bool m_bUseVectorImage			= false;
	public bool UseImage
	{
		get { return m_bUseVectorImage; }
	}

	private EventDelegate.Callback m_callback_Up		= null;
	private EventDelegate.Callback m_callback_Down	= null;



	public void ChangeOrder()
	{
		if (m_eOrder == KSPopupList.eVECTOR.UP)
		{
			m_eOrder = KSPopupList.eVECTOR.DOWN;
		}
		else if (m_eOrder == KSPopupList.eVECTOR.DOWN)
		{
			m_eOrder = KSPopupList.eVECTOR.UP;
		}
	}

	/// <summary>
	/// Runs the up callback when Order is UP and the down callback otherwise; a null callback is
	/// skipped.
	/// </summary>
	public void RunCurrentStateCallBack()
	{
		if (m_eOrder == KSPopupList.eVECTOR.UP)
		{
			if(m_callback_Up != null)
			{
				m_callback_Up();
			}
		}
		else
		{
			if (m_callback_Down != null)
			{
				m_callback_Down();
			}
		}
	}

	public KSPopupContentDataBase Clone()
	{
		// Shallow copy: it shares the same callback delegates, but Order is copied by value, so
		// later ChangeOrder calls on the original do not affect the copy.
		return (KSPopupContentDataBase)this.MemberwiseClone();
	}
}

/// <summary>
/// 1. KSPopupList.Init()전에 PopupList의 생성에 들어가는 동안 KSPopupList가 비활성화 상태에 있으면 이벤트를 사용하지 못한다.
/// </summary>

public class KSPopupList : MonoBehaviour
{
	#region Variables

	//--------------------------------------------------------------
	// Outer variables
	//--------------------------------------------------------------
	public readonly int m_nHeight							= 70;

	//--------------------------------------------------------------
	// Inner variables
	//--------------------------------------------------------------
	private UIButton m_btBaseButton							= null;
	/// <summary>
	/// Template content button. It is destroyed at the end of Init after being copied.
	/// </summary>
	private GameObject m_goOriginContent					= null;
	private TweenScale m_tweenScale							= null;
	private TweenAlpha m_tweenAlpha							= null;
	private bool m_bListOpened								= false;
	private Transform m_tfPopupList							= null;
	/// <summary>
	/// Clone of the last chosen entry, taken before that entry was flipped, so its Order is the
	/// direction whose callback just ran.
	/// </summary>
	private KSPopupContentDataBase m_currentPopupDatabase	= null;
	/// <summary>
	/// Keyed by entry reference; maps each entry to its list button so the button can be redrawn
	/// after a click.
	/// </summary>
	private Dictionary<KSPopupContentDataBase, GameObject> m_dicContents	= null;

	#endregion
	
	#region MainFunctions

	/// <summary>
	/// Looks up Bt_Base and Bt_Content by name, so both children must exist. The base button
	/// toggles the list using m_bListOpened. The tweens grow the list's y scale from 0 to 1 and its
	/// alpha from 0 to 1 over 0.2 seconds.
	/// </summary>
	private void Awake()
	{
		//--------------------------------------------------------------
		// 기준 버튼과 원본 자식 개체를 가져온다.
		//--------------------------------------------------------------
		m_btBaseButton				= transform.FindChild("Bt_Base").GetComponent<UIButton>();
		EventDelegate.Set(m_btBaseButton.onClick, delegate()
		{
			ShowList(!m_bListOpened);
		});

		//--------------------------------------------------------------
		// 자식 개체의 원본을 가져온다.
		//--------------------------------------------------------------
		m_goOriginContent			= transform.FindChild("Bt_Content").gameObject;

		//--------------------------------------------------------------
		// Popup List 개체 생성
		//--------------------------------------------------------------
		m_tfPopupList				= CreatePopupList();
		m_tweenScale				= m_tfPopupList.gameObject.AddComponent<TweenScale>();
		m_tweenScale.from			= new Vector3(1.0f, 0.0f, 1.0f);
		m_tweenScale.to				= new Vector3(1.0f, 1.0f, 1.0f);
		m_tweenScale.duration		= 0.2f;
		m_tweenAlpha				= m_tfPopupList.gameObject.AddComponent<TweenAlpha>();
		m_tweenAlpha.from			= 0.0f;
		m_tweenAlpha.to				= 1.0f;
		m_tweenAlpha.duration		= 0.2f;
	}

	//기본적으로 KSPopupList는 투웬이 닫아준다.
	private void OnDisable()
	{
		// Snaps the list to the tween's start scale (y 0) so it reappears closed.
		m_bListOpened				= false;
		m_tfPopupList.localScale	= m_tweenScale.from;
	}

	private void OnEnable()
	{
		// Stops both tweens so a half-played animation does not resume, then collapses the list.
		m_tweenAlpha.enabled		= false;
		m_tweenScale.enabled		= false;
		m_bListOpened				= false;
		m_tfPopupList.localScale	= m_tweenScale.from;
	}

	#endregion

	#region Property

	public KSPopupContentDataBase CurrentPopupDatabase
	{
		get {return m_currentPopupDatabase;}
	}

	public enum eVECTOR
	{
		UP = 0,
		DOWN
	}
	#endregion

	#region InitFunctions

	/// <summary>
	/// Needs at least one entry. Entry 0 is cloned as the initial selection on the base button,
	/// then the entry itself is flipped so its list button shows the opposite direction. The
	/// template is destroyed afterwards, so a later Init has nothing to copy.
	/// </summary>
	public void Init(List<KSPopupContentDataBase> popupContentDataBases, eVECTOR eContentsDirection)
	{
		m_currentPopupDatabase = popupContentDataBases[0].Clone();
		SetButtonInfo(m_btBaseButton.gameObject, m_currentPopupDatabase);
		popupContentDataBases[0].ChangeOrder();
		m_dicContents			= CreatePopupContents(m_tfPopupList, m_goOriginContent, popupContentDataBases, eContentsDirection);
		Destroy(m_goOriginContent.gameObject);
	}

	#endregion

	#region PublicFunctions

	public void ShowList(bool bOpen)
	{
		if(bOpen)
		{
			m_tweenScale.PlayForward();
			m_tweenAlpha.PlayForward();
		}
		else
		{
			m_tweenScale.PlayReverse();
			m_tweenAlpha.PlayReverse();
		}
		// Records the requested state immediately, even while a tween is still running; reverse
		// play collapses and fades the list out.
		m_bListOpened = bOpen;
	}
	#endregion

	#region InnerFunctions

	private void SetButtonInfo(GameObject goButton, KSPopupContentDataBase database)
	{
		UILabel Lb_Text				= goButton.transform.Find("Label").GetComponent<UILabel>();
		Lb_Text.text					= database.Value;
		GameObject goVector	= goButton.transform.Find("Sp_Vector").gameObject;

		// One up-arrow sprite serves both directions: DOWN flips it vertically and tints it red,
		// while UP keeps it upright and green.
		if (database.UseImage)
		{
			UISprite uiVector			= goVector.GetComponent<UISprite>();
			uiVector.spriteName			= "icon_up";
			if (database.Order.ToString().Equals("DOWN"))
			{
				uiVector.transform.localScale	= new Vector3(1.0f, -1.0f, 1.0f);
				uiVector.color					= new Color(255, 0, 0);
			}
			else
			{
				uiVector.transform.localScale	= new Vector3(1.0f, 1.0f, 1.0f);
				uiVector.color					= new Color(0, 255, 0);
			}
			goVector.gameObject.SetActive(true);
		}
		else
		{
			goVector.gameObject.SetActive(false);
		}
	}

	private Transform CreatePopupList()
	{
		Transform tfPopupList		= new GameObject("PopupList").transform;
		tfPopupList.parent			= transform;
		tfPopupList.localPosition	= Vector3.zero;
		tfPopupList.localEulerAngles= Vector3.zero;
		tfPopupList.localScale		= Vector3.one;
		UIPanel uipanel				= tfPopupList.gameObject.AddComponent<UIPanel>();
		uipanel.depth				= 7;
		return tfPopupList;
	}

	private Dictionary<KSPopupContentDataBase, GameObject> CreatePopupContents(Transform trPopupList, GameObject goOriginContent, List<KSPopupContentDataBase> dataBases, eVECTOR eDirection)
	{

		Dictionary<KSPopupContentDataBase, GameObject> dicContents	= new Dictionary<KSPopupContentDataBase, GameObject>();

		// UP stacks buttons above the base button (+1) and DOWN stacks them below it (-1). With
		// m_nHeight 70 and DOWN, entry 0 gets bottom and top offsets of -70 and entry 1 gets -140.
		int nDirection				= 0;
		if (eDirection == eVECTOR.UP)
		{
			nDirection				= 1;
		}
		else if(eDirection == eVECTOR.DOWN)
		{
			nDirection				= -1;
		}
		for (int i = 0; i < dataBases.Count; i++)
		{
			GameObject goButton			= Instantiate(goOriginContent);
			goButton.transform.parent		= trPopupList;
			goButton.transform.localPosition	= Vector3.zero;
			goButton.transform.localEulerAngles	= Vector3.zero;
			goButton.transform.localScale	= Vector3.one;
			UISprite uiBase				= goButton.GetComponent<UISprite>();
			uiBase.SetAnchor(m_btBaseButton.gameObject, 0, m_nHeight * nDirection * (i + 1), 0, m_nHeight * nDirection * (i + 1));
			UIButton uiButton = goButton.GetComponent<UIButton>();

			// Copy of i for the closure. A for-loop variable is shared across iterations, so
			// capturing i directly would make every button read dataBases[Count] after the loop
			// ends.
			int nIndex			= i;
			EventDelegate.Set(uiButton.onClick, delegate()
			{
				ClickContent(dataBases[nIndex]);
			});

			SetButtonInfo(uiButton.gameObject, dataBases[nIndex]);
			// Adding the same entry instance twice throws, since the dictionary is keyed by
			// reference.
			dicContents.Add(dataBases[nIndex], goButton);
		}
		return dicContents;
	}

	private void ClickContent(KSPopupContentDataBase database)
	{
		// Order matters here. The callback runs for the current direction, and the base button and
		// stored clone record that direction. Only then is the entry flipped and its list button
		// redrawn to show the direction the next click will run.
		database.RunCurrentStateCallBack();
		SetButtonInfo(m_btBaseButton.gameObject, database);
		m_currentPopupDatabase = database.Clone();
		database.ChangeOrder();
		SetButtonInfo(m_dicContents[database], database);
		ShowList(false);
	}

	#endregion
}
