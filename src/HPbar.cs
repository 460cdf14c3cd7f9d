/*
 * Shows a floating health slider for the character on the same GameObject. Awake creates the
 * slider UI from a prefab, tints its fill by side and hides it. SetHPStateDamage shows it on the
 * first call made outside a cinema, and each call that gets past that check sets the fill to
 * current over max hit points. While the UI is active, Update reprojects the character's world
 * position into UI camera space every frame, so the slider follows the character. Positioning and
 * first display are both suppressed while InGameManager reports a cinema.
 */
using UnityEngine;

public class HPbar : MonoBehaviour  
{
	private enum eHP_STATE {NONE, MAX, DAMAGED, EMPTY};
	/// <summary>
	/// Starts as MAX; only SetHPStateDamage changes it, to DAMAGED, which Update checks.
	/// </summary>
	private eHP_STATE m_hpState  = eHP_STATE.MAX;
	
	CharacterBase m_character = null;
	Camera m_uiCamera = null;					
	UISlider m_hpBar = null;
	
	/// <summary>
	/// Vertical world offset from the character's position to the bar's anchor; Start sets it to
	/// -0.85, so a character at y = 2 anchors the bar at y = 1.15.
	/// </summary>
	private float m_fHeight = 0;
	private bool m_bAddFadeOut = false;
	GameObject m_uiHP = null;
	Transform mainCam, myHPObj;
	void Awake()
	{
		m_uiCamera = GameObject.FindGameObjectWithTag ("UICamera").GetComponent<Camera> ();		  
		
		mainCam = Camera.main.transform;
		myHPObj = transform;
		
		m_character =  GetComponent<CharacterBase>();		
		m_uiHP = ObteVex.KSUIManager.CreateUI ("UI/Prefabs/UI_HP");
		m_hpBar = m_uiHP.transform.FindChild("HP").GetComponent<UISlider>();

		UISprite progress = m_hpBar.transform.Find("Foreground").GetComponent<UISprite>();
		// Characters without NpcAI get yellow, except object ID 1 in non-sync PVP mode, which gets
		// the same red as NPCs.
		if ( gameObject.GetComponent<NpcAI>() == null )
		{
			if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eNONSYNC_PVP &&
				m_character.m_IngameObjectID == 1)
				progress.color = new Color(199.0f/255.0f, 42.0f/255.0f, 42.0f/255.0f);	
			else
				progress.color = new Color(195.0f/255.0f, 185.0f/255.0f, 34.0f/255.0f);	
			
		}
		else
		{
			progress.color = new Color(199.0f/255.0f, 42.0f/255.0f, 42.0f/255.0f);	
		}
		
		// Hidden until the first damage, so an undamaged character shows no bar.
		m_uiHP.gameObject.SetActive(false);
	}
	
	void Start () 
	{
		m_fHeight = -0.85f;
	}
	
    void Update()
    {
        if (m_character != null && m_hpBar != null)
        {
			switch(m_hpState)
			{
				case eHP_STATE.DAMAGED:				
					if ( IsFrontCamera() )	
						SetHPBarPosition();
				break;			
			}
			
			// Reprojected every frame because both the character and the main camera can move.
			if (m_uiHP.gameObject.activeSelf)
			{
				SetHPBarPosition();	
			}
        }
    }
	
	public void SetHPStateDamage()
	{
		if (!m_uiHP.gameObject.activeSelf)
		{
			// During a cinema the bar stays hidden and its value is not updated either, since this
			// return also skips SetHPBarValue.
			if (InGameManager.instance.isCinema) return;
			
			m_uiHP.gameObject.SetActive(true);	
			m_hpState = eHP_STATE.DAMAGED;		
		}
		
		SetHPBarValue();
	}

	public void TurnOff()
	{		
		if (m_uiHP != null) 
			m_uiHP.gameObject.SetActive(false);
	}
	public void JustActive(bool bActive)
	{		
		if (m_uiHP != null)
			m_uiHP.gameObject.SetActive(bActive);
	}
	public void DeleteUIHP()
	{
		DestroyObject(m_uiHP);
	}
	
	/// <summary>
	/// Toggles only the slider child, while SetActiveHP toggles the whole UI root; the activeSelf
	/// check avoids redundant SetActive calls.
	/// </summary>
	public void SetActiveHPBar(bool bActive)
	{	
		if (m_hpBar.gameObject.activeSelf != bActive)
			m_hpBar.gameObject.SetActive(bActive);
	}
	public void SetActiveHP(bool bActive)
	{	
		if (m_uiHP.gameObject.activeSelf != bActive)
			m_uiHP.gameObject.SetActive(bActive);
	}
	
	void SetAlphaMax()
	{		
		UISprite[] arUI = m_hpBar.gameObject.GetComponentsInChildren<UISprite>();
		foreach (UISprite sprite in arUI)
		{
			sprite.color = new Color(255,255,255,255);
		}
	}
	
	bool IsFrontCamera()
	{
		Vector3 enemyPos = mainCam.position - myHPObj.position;
		Vector3 curCamPos = -mainCam.forward;
		
		var angle = Vector3.Angle(curCamPos, enemyPos);
		return true;
	}
	
	void AddFadeOutScript()
	{
		UISprite[] arUI;
		arUI = m_hpBar.gameObject.GetComponentsInChildren<UISprite>();
		foreach (UISprite sprite in arUI)
		{
			TweenAlpha alpha = sprite.gameObject.AddComponent<TweenAlpha>();						
			alpha.from = 1;
			alpha.to = 0;
			alpha.duration = 0.5f;
			alpha.delay = 0;
			alpha.style = TweenAlpha.Style.Once;												
		}
		
	}
	
	eHP_STATE GetHPState()
	{
		if (m_character.damageCalculationData != null)
		{
			if ( m_character.damageCalculationData.fMAX_HIT_POINT <= m_character.damageCalculationData.fCURRENT_HIT_POINT )
				return eHP_STATE.MAX;
			else if ( m_character.damageCalculationData.fCURRENT_HIT_POINT <= 0 )
				return eHP_STATE.EMPTY;
			else
				return eHP_STATE.DAMAGED;
		}
		else
			return eHP_STATE.NONE;
	}
	
	Vector3 WorldToScreen(Matrix4x4 camMVP, Vector3 point)
	{
		// Multiplies by the world-to-UI matrix, then divides x and y by clip w; z receives 1/w,
		// which the caller drops. For example clip (2, 1, z, 4) gives (0.5, 0.25, 0.25).
		var clip = camMVP * new Vector4(point.x, point.y, point.z, 1.0f);
	    var w = clip.w;
	    point.x = clip.x;
	    point.y = clip.y;
	    point.z = clip.z;    
	    w = 1/w;
	    point.x *= w;
	    point.y *= w;
		point.z = w;
		return point;
	}
	
	void SetHPBarPosition()
	{	
		if (InGameManager.instance.isCinema) return;
							
		var pos = m_character.transform.position+new Vector3(0,m_fHeight,0);
		var screenPos = WorldToScreen(CameraManager.m_WorldToUI,pos);
		// Scales x by the UI camera's aspect, so normalized x 0.5 at aspect 16/9 becomes about
		// 0.89, then offsets by the UI camera position and flattens z to 0.
		screenPos.x *= m_uiCamera.aspect;
		Vector3 temp = m_uiCamera.transform.position +screenPos;
		Vector3 res = new Vector3(temp.x,temp.y,0);
				
		m_hpBar.transform.position = res;		
		
	}
	public void SetHPBarValue()
	{
		// Fill fraction is current over max hit points, so 300 of 1200 gives 0.25.
		m_hpBar.value = (float)((float)m_character.damageCalculationData.fCURRENT_HIT_POINT / (float)m_character.damageCalculationData.fMAX_HIT_POINT);
	}

}
