/*
 * Shows one row of detail text: Awake caches a background bar and left, center and right labels,
 * and Set fills them, toggles the bar and gives all three labels one color.
 */
using UnityEngine;

public class UI_MyCharacterInfo_Contents : MonoBehaviour 
{
	GameObject m_goBackground;
	UILabel m_lbLeft;
	UILabel m_lbCenter;
	UILabel m_lbRight;

	void Awake()
	{
		Transform tfContents = base.transform;
		m_goBackground = tfContents.FindChild("Sp_bg_bar").gameObject;
		m_lbLeft = tfContents.FindChild("Lb_Left").GetComponent<UILabel>();
		m_lbCenter = tfContents.FindChild("Lb_Center").GetComponent<UILabel>();
		m_lbRight = tfContents.FindChild("Lb_Right").GetComponent<UILabel>();
	}
	/// <summary>
	/// <para>_back : 배경 유무</para>
	/// <para>_left : 좌측 텍스트</para>
	/// <para>_center : 가운대 텍스트</para>
	/// <para>_right : 우측 텍스트</para>
	/// <para>_color : 모든 텍스트의 색</para>
	/// </summary>
	public void Set(bool _back, string _left, string _center, string _right, Color _color)
	{
		m_goBackground.SetActive(_back);
		m_lbLeft.text = _left;
		m_lbCenter.text = _center;
		m_lbRight.text = _right;
		m_lbLeft.color = m_lbCenter.color = m_lbRight.color = _color;
	}

	/// <summary>
	/// SetActive is called only when the active state would change.
	/// </summary>
	public void GameobjectSetActive(GameObject kGameObject, bool kActive)
	{
		if (kGameObject.activeSelf != kActive)
			kGameObject.SetActive(kActive);
	}
}
