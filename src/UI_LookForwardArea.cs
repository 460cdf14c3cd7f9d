/*
 * Turns a double-click on the child named Area into a look-forward request on the main camera's
 * CameraManager.
 */
using UnityEngine;

public class UI_LookForwardArea : BaseUIComponent 
{
	#region member variables
	
	private CameraManager m_cameraManager;
	
	#endregion

	void Awake()
	{
        
        // UIButtonMessage sends DoDoubleClick to this object by name, so renaming that method
        // breaks the link.
        UIButtonMessage btnmessage = transform.FindChild("Area").gameObject.AddComponent<UIButtonMessage>();
        btnmessage.target = this.gameObject;
        btnmessage.functionName = "DoDoubleClick";
        btnmessage.trigger = UIButtonMessage.Trigger.OnDoubleClick;
	}
	
	void Start () 
	{
		m_cameraManager = Camera.main.GetComponent<CameraManager> ();
	}

    void DoDoubleClick()
    {
        m_cameraManager.SetLookForward();
    }
	
}
