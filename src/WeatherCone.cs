/*
 * Keeps a weather effect centered on the viewing camera each frame, scrolls a material parameter,
 * and drops the effect when the camera looks up or near level. If the main camera's culling mask
 * is 0, it follows the first other active camera instead, and it returns to the main camera once
 * that mask is non-zero again.
 */
using UnityEngine;
using ObteVex;

public class WeatherCone : KSMono
{ 	 
	Transform MyTransForm;
	Transform CamTransForm;
	public Material m_Mat;

	float m_fScroll;

	Camera m_CurCam = null;
	// Use this for initialization
	void Start () {
		MyTransForm = transform;
		CamTransForm = Camera.main.transform;
		m_fScroll = 0.0f;

		m_CurCam = Camera.main;
	}
	
	// Update is called once per frame
	void Update () {

		if(Camera.main.cullingMask==0)
		{
			if(m_CurCam==Camera.main)
			{
				for(int i=0; i<  Camera.allCamerasCount ; i++)
				{
					if(Camera.allCameras[i].isActiveAndEnabled && Camera.main != Camera.allCameras[i])
					{
						m_CurCam =Camera.allCameras[i];
						CamTransForm =m_CurCam.transform;
						break;
					}
				}	
			}


		}else{
			if(m_CurCam!=Camera.main)
			{
				m_CurCam = Camera.main;
				CamTransForm = Camera.main.transform;
			}
		}
 
		MyTransForm.position = CamTransForm.position;
		// Advances 0.7 per second and wraps to 0 after passing 1, which is a cycle of about 1.43
		// s.
		m_fScroll += 0.7f* Time.deltaTime;
		if(m_fScroll>1.0f)
		{
			m_fScroll =0.0f;
		}
		m_Mat.SetFloat("_DeltaSpeed", m_fScroll); 

		Vector3 Temp_ForWard = CamTransForm.forward; 

		// Looking down by 10° gives an angle of 10 and lowers the object by 5 × (1 − 0.5) = 2.5
		// units. At 20° or steeper it is not lowered. Level or upward views lower it the full 5
		// units.
		if(Temp_ForWard.y<0)
		{
		    float fRetAngle = Vector3.Angle(CamTransForm.forward, new Vector3(CamTransForm.forward.x, 0.0f, CamTransForm.forward.z));
			if(fRetAngle <=20.0f)
			{ 
				MyTransForm.position -= (new Vector3(0,5,0)) * (1- (fRetAngle/20.0f));
			}
		}
		else
		{ 
 
			MyTransForm.position -= (new Vector3(0,5,0));
		}
 
	}		 

	/// <summary>
	/// Releases every field, including the camera references, when this component is destroyed.
	/// </summary>
	protected override void Destroy() 
	{
		SafeRelease(MyTransForm);
		SafeRelease(CamTransForm);
		SafeRelease(m_Mat);
		SafeRelease(m_fScroll);
		SafeRelease(m_CurCam);
	}
}
