/*
 * Rotates this object about the world up axis while a press that landed on it drags horizontally.
 * Awake caches the camera tagged UICamera. IsMouseDown tests the press first with a ray through
 * that camera's world point, then with a main-camera ray that also needs a front CharacterBase in
 * MyLobby. Update then feeds per-frame X deltas from GetVector into DoRolling until release or a
 * second touch.
 */
using UnityEngine;

public class CharacterDragRolling : MonoBehaviour {
	
	private UnityEngine.Camera	m_uiCamera;
	float 		m_fDragSpeed = 20.0f;		
	float		m_fCurMouseX;
	float		m_fPrevMouseX;
	eSTATE		m_eState = eSTATE.STOP;
		
	private enum eSTATE
	{
		ROLL,
		STOP
	}
	

	void Awake()
	{
		GameObject _uiCameraObj = GameObject.FindGameObjectWithTag("UICamera");
		if(_uiCameraObj!=null)
		{
			m_uiCamera = _uiCameraObj.GetComponent<UnityEngine.Camera>();
		}
	}
	void Update()
	{		
		// Both X fields start at the press position, so the first rolling frame yields a delta of
		// zero.
		if(IsMouseDown())
		{
			m_eState = eSTATE.ROLL;
			m_fCurMouseX = Input.mousePosition.x;
			m_fPrevMouseX = Input.mousePosition.x;
		}
		
		
		// Checked after the press test, so a press and release in the same frame ends in STOP; a
		// second finger also stops rolling.
		if(IsMouseUp() || Input.touchCount == 2)
		{
			m_eState = eSTATE.STOP;
		}
		
		if(m_eState == eSTATE.ROLL)
		{
			float fVector = GetVector();
			DoRolling(fVector);
		}
	}
	
	float GetVector()
	{
		m_fCurMouseX = Input.mousePosition.x;
	
		float fVectorX = m_fCurMouseX - m_fPrevMouseX;
		
		m_fPrevMouseX = m_fCurMouseX;
		
		return fVectorX;
	}
	
	void DoRolling( float fVectorX)
	{
		// Turns opposite to the drag: a 10 px rightward move at 0.02 s per frame gives -10 × 0.02
		// × 20 = -4 degrees of yaw.
		transform.Rotate(Vector3.up * (- fVectorX * Time.deltaTime * m_fDragSpeed ),Space.World);
		
	}
	
	bool IsMouseDown()
	{
			
		if(Input.GetMouseButtonDown(0))
		{
			Vector3 vMousePosition = GetUIMousePosition();
			
			UnityEngine.RaycastHit[] _hitInfos = Physics.RaycastAll(vMousePosition - new Vector3(0,0,m_uiCamera.farClipPlane),new Vector3(0,0,10),m_uiCamera.farClipPlane*2);
			for(int i = 0;i<_hitInfos.Length;i++)
			{
				if(_hitInfos[i].transform == transform)
				{
					return true;
				}
			}
			
			if(UnityEngine.Camera.main != null)
			{
				UnityEngine.Ray mainCameraRay = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);
				_hitInfos = Physics.RaycastAll(mainCameraRay.origin,mainCameraRay.direction);
				for(int j = 0;j<_hitInfos.Length;j++)
				{
					CharacterBase script = _hitInfos[j].transform.GetComponent<CharacterBase>();
					if( script == null )
						continue;
					
					if(script.m_bFront && _hitInfos[j].transform == transform && SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.MyLobby)
						return true;
				}
			}
		}
		
		return false;
	}
	
	bool IsMouseUp()
	{
		if(Input.GetMouseButtonUp(0))
		{
			return true;
		}
		return false;
	}
	
	//현재 마우스 포지션을 구함.
	Vector3 GetUIMousePosition()
	{
		Vector3 vMp = Vector3.zero;
		Vector3 vMousePos = Input.mousePosition;
		vMousePos.x = Mathf.Clamp01(vMousePos.x / Screen.width);
		vMousePos.y = Mathf.Clamp01(vMousePos.y / Screen.height);
		
		vMp = m_uiCamera.ViewportToWorldPoint(vMousePos);
		
		return vMp;
	}
	
	/// <summary>
	/// ui 가 리로드되면 ui camera는 새로 갱신이 되므로 변수 갯신.
	/// </summary>
	public void ChangeUICamera(GameObject camObj)
	{
		m_uiCamera = null;
		m_uiCamera = camObj.GetComponent<UnityEngine.Camera>();
	}
}
