using System.Collections;
using UnityEngine;

namespace ObteVex
{
	/// <summary>
	/// 게임 동작 스크립트의 기반. 오브젝트가 파괴될 때 Destroy()로 참조를 정리한다.
	/// </summary>
	public abstract class KSMono : MonoBehaviour
	{
		protected virtual void Destroy()								{}

		private void OnDestroy()
		{
			Destroy();
		}

		/// <summary>
		/// 참조를 놓는다. 목록은 비워 두어 다른 곳에서 쥐고 있어도 내용이 남지 않게 한다.
		/// </summary>
		protected void SafeRelease(object obj)
		{
			IList list = obj as IList;
			if (list != null && !list.IsReadOnly && !list.IsFixedSize) list.Clear();
			IDictionary dic = obj as IDictionary;
			if (dic != null && !dic.IsReadOnly) dic.Clear();
		}
	}

	/// <summary>
	/// 투사체와 UI 탭이 쓰는 KSMono.
	/// </summary>
	public class MelveLin : KSMono
	{
	}
}
