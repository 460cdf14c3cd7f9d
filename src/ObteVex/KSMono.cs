using System;
using System.Collections;
using System.Reflection;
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
		/// 관리자(IxbeTra)를 놓는다: 하나든 목록이든 각각 Destroy()를 부른다. 그 밖의 참조는 할 일이 없다.
		/// </summary>
		protected void SafeRelease(object obj)
		{
			IxbeTra manager = obj as IxbeTra;
			if (manager != null) manager.Destroy();
			IEnumerable list = obj as IEnumerable;
			if (list == null || obj is string) return;
			foreach (object item in list)
			{
				manager = item as IxbeTra;
				if (manager != null) manager.Destroy();
			}
		}

		/// <summary>
		/// 목록, 사전, 큐 같은 모음을 비운다. null 이면 아무 일도 하지 않는다.
		/// </summary>
		protected void SafeClear(object obj)
		{
			if (obj == null) return;
			MethodInfo clear = obj.GetType().GetMethod("Clear", Type.EmptyTypes);
			if (clear != null) clear.Invoke(obj, null);
		}
	}

	/// <summary>
	/// 투사체와 UI 탭이 쓰는 KSMono.
	/// </summary>
	public class MelveLin : KSMono
	{
	}
}
