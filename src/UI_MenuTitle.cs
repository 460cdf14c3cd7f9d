/*
 * Fills a bilingual title's two labels, then shifts the Korean label past the English one and
 * sizes an optional underline to span both.
 */
using UnityEngine;

public class UI_MenuTitle : MonoBehaviour
{
	UILabel m_lbEn;
	UILabel m_lbKr;
	UISprite m_spLine;

	void Awake()
	{
		var trans = transform;
		m_lbEn = trans.FindChild("Lb_en").GetComponent<UILabel>();
		m_lbKr = trans.FindChild("Lb_kr").GetComponent<UILabel>();

		var line = trans.FindChild("Sp_title_line");
		if (line != null)
		{
			m_spLine = line.GetComponent<UISprite>();
		}
	}
	public void Set(string _en, string _kr, bool _repos = true, bool _reline = true)
	{
		if (!string.IsNullOrEmpty(_en)) m_lbEn.text = _en;
		if (!string.IsNullOrEmpty(_kr)) m_lbKr.text = _kr;

		// E.g. English width 100: Korean label sits 115 right; line is 115 + Korean width + 70.
		int len = m_lbEn.width;
		if (_repos)
		{
			m_lbKr.transform.localPosition = m_lbEn.transform.localPosition + Vector3.right * (len + 15);
		}

		if (_reline && m_spLine != null)
		{
			m_spLine.width = (len + 15) + m_lbKr.width + 70;
		}
	}
}
