/*
 * Drives an NGUI scroll list whose row objects are reused. A caller's callback fills each row from
 * its data index, and optional up and down arrow sprites show whether more rows lie above or
 * below. Reaching the last data row raises an update request. SetInit records the row count and
 * callback, and the rows are filled at Start, or at once if Start has already run.
 */
using System;
using UnityEngine;

namespace ObteVex
{
	/// <summary>
	/// 스크롤 목록(UIScrollView + UIWrapContent) 도우미. 줄마다 콜백으로 내용을 채우고,
	/// 위/아래 화살표로 더 있는지 보여 주며, 끝 줄이 채워지면 다음 목록을 요청한다.
	/// </summary>
	public class KSTableUtil : MonoBehaviour
	{
		public UIScrollView ScrollView { get; private set; }
		public UIWrapContent WrapContent { get; private set; }
		public SpringPanel Spring_Panel { get; private set; }

		private UIWrapContent.OnInitializeItem m_callback;
		private Action<bool> m_updataSender;
		private UISprite m_spUpArrow;
		private UISprite m_spDownArrow;
		private int m_nCount = -1;
		private bool m_bStarted;

		private void Awake()
		{
			// The search includes inactive children, so a list built while hidden still finds its
			// components.
			ScrollView = GetComponentInChildren<UIScrollView>(true);
			WrapContent = GetComponentInChildren<UIWrapContent>(true);
			if (ScrollView != null)
			{
				Spring_Panel = ScrollView.GetComponent<SpringPanel>();
				// A SpringPanel is added when the scroll view has none, so Spring_Panel is set
				// whenever ScrollView is.
				if (Spring_Panel == null) Spring_Panel = ScrollView.gameObject.AddComponent<SpringPanel>();
			}
		}

		/// <summary>
		/// 줄 수를 주지 않으면 프리팹에 있는 줄 수만큼 채운다.
		/// </summary>
		public void SetInit(UIWrapContent.OnInitializeItem callback = null, int nCount = -1)
		{
			// When Awake has not run yet, for example on an inactive object, or it found nothing,
			// the lookup is repeated here.
			if (WrapContent == null) Awake();
			m_callback = callback;
			Transform content = WrapContent != null ? WrapContent.transform : transform;
			int nChild = content.childCount;
			// A negative count means one data row per existing row object; for example, five child
			// rows and nCount -1 give five data rows.
			m_nCount = nCount < 0 ? nChild : nCount;
			if (WrapContent != null)
			{
				WrapContent.minIndex = 0;
				WrapContent.maxIndex = Mathf.Max(0, m_nCount - 1);
				WrapContent.onInitializeItem = InitItem;
			}
			// Before Start the fill is left to Start; after it, the rows are refilled immediately.
			if (m_bStarted) FillRows();
		}

		// 줄은 NGUI처럼 첫 프레임(Start)에 채운다: 같은 프레임에 만든 목록은 데이터가 준비된 뒤 채워진다.
		private void Start()
		{
			m_bStarted = true;
			if (m_nCount >= 0) FillRows();
		}

		private void FillRows()
		{
			Transform content = WrapContent != null ? WrapContent.transform : transform;
			int nChild = content.childCount;
			for (int i = 0; i < nChild; ++i)
			{
				GameObject go = content.GetChild(i).gameObject;
				go.SetActive(i < m_nCount);
				// Wrap and real index are equal here because the first fill puts data row i on
				// child i; children past the count are hidden.
				if (i < m_nCount) InitItem(go, i, i);
			}
			if (ScrollView != null) ScrollView.ResetPosition();
			// With ten data rows and five child objects, the list starts with the up arrow hidden
			// and the down arrow shown.
			SetArrowState(false, m_nCount > nChild);
		}

		private void InitItem(GameObject go, int nWrapIndex, int nRealIndex)
		{
			if (nRealIndex < 0 || nRealIndex >= m_nCount) return;
			if (m_callback != null) m_callback(go, nWrapIndex, nRealIndex);
			// Arrows only change when the data outgrows the row objects: with five children and
			// ten rows, row 7 shows both arrows and row 9 hides the down arrow.
			if (WrapContent != null && m_nCount > WrapContent.transform.childCount)
				SetArrowState(nRealIndex >= WrapContent.transform.childCount, nRealIndex < m_nCount - 1);
			// 마지막 줄까지 내려오면 다음 목록을 요청한다
			if (nRealIndex == m_nCount - 1 && m_updataSender != null) m_updataSender(true);
		}

		public void SetUpdataSenderItem(Action<bool> sender)
		{
			m_updataSender = sender;
		}

		public Transform GetContent(int nIndex)
		{
			return (WrapContent != null ? WrapContent.transform : transform).GetChild(nIndex);
		}

		public void SetArrow(UISprite spUp, UISprite spDown)
		{
			m_spUpArrow = spUp;
			m_spDownArrow = spDown;
			int nChild = WrapContent != null ? WrapContent.transform.childCount : transform.childCount;
			SetArrowState(false, m_nCount > nChild);
		}

		private void SetArrowState(bool bUp, bool bDown)
		{
			if (m_spUpArrow != null) m_spUpArrow.gameObject.SetActive(bUp);
			if (m_spDownArrow != null) m_spDownArrow.gameObject.SetActive(bDown);
		}
	}

	/// <summary>
	/// 스테이지 미션 목록이 쓰는 KSTableUtil.
	/// </summary>
	public class VelnoVel : KSTableUtil
	{
	}
}
