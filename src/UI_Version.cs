/*
 * Writes the app bundle version into the child Label once, formatted as "ver <version> g".
 */
using UnityEngine;

public class UI_Version : BaseUIComponent
{
	private UILabel	m_lbVersion;
	
	void	Awake()
	{
		m_lbVersion = this.transform.Find ("Label").GetComponent<UILabel>();

		m_lbVersion.text = "ver "+ SelreTix.DRARIRANativeUtil.Instance.GetBundleVersion() + " g";
	}
}
