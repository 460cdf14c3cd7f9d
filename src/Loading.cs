/*
 * A singleton MonoBehaviour that calls LoadingManager's PrepareNext on every OnGUI call while
 * LoadingManager reports eSHOW. The instance getter finds an existing Loading or creates one on a
 * new GameObject, and Destroy clears the cached instance.
 */
using UnityEngine;
public	class	Loading	: ObteVex.KSMono {
	#region Variables
	private static Loading m_Instance = null;
	#endregion

	#region InnerFunctions
	private void Awake() {
	}

	#endregion
	#region Functions
	void OnGUI() {
		//현재 로딩화면이 보여지는 상태인지 체크
		LoadingManager.eSTATUS		eLoadingStatus		= LoadingManager.instance.status;
		// OnGUI can run several times per frame, so PrepareNext may be called more than once in
		// the same frame.
		if ( eLoadingStatus	!= LoadingManager.eSTATUS.eSHOW ) {
			return;
		}



		LoadingManager.instance.PrepareNext();



	}
	#endregion

	#region PublicFunctions
	//다음 스탭으로 넘어감.
	public void PrepareNext() {
		LoadingManager.instance.PrepareNext();
	}

	public static Loading instance {
	    get {
				if(m_Instance == null)
				{
					m_Instance = FindObjectOfType(typeof(Loading)) as Loading;
				}

				if (m_Instance == null)
				{
					GameObject singletonObj		= new GameObject("Loading");
					m_Instance					= singletonObj.AddComponent<Loading>();
				}
	      return m_Instance;
	    }
	}

	#endregion
	#region OverrideFunctions
	protected override void Destroy() {
		m_Instance				= null;
	}
	#endregion
}
