/*
 * Shows a panel whose button requests permissions through a native utility. The close callback
 * runs once the request reports back, whatever its result.
 */
using UnityEngine;

public class UI_Permissions : MonoBehaviour {
	
	public UI_Permissions ()
	{

	}

	public void Show (System.Action _onClose)
	{
		gameObject.SetActive (true);
		Transform tfPanel = transform.FindChild ("Panel");
		UIButton btnPermission = tfPanel.FindChild ("Button").GetComponent<UIButton>();
		// EventDelegate.Set replaces the earlier handler, so calling Show again does not stack
		// listeners.
		EventDelegate.Set (btnPermission.onClick, () => 
		{
			SelreTix.DRARIRANativeUtil.Instance.RequestPermissions( (bool _b) => 
			{
				if (_onClose != null)
				{
					_onClose ();
				}
			});
		});
	}
}
