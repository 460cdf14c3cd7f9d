using UnityEngine;

namespace ObteVex
{
	/// <summary>
	/// 리소스 로드와 생성. g_ExternResourceLoader가 있으면 그것으로(에셋번들), 없으면 Resources에서 읽는다.
	/// </summary>
	public static class KSResource
	{
		public delegate Object ExternResourceLoader(string strPath);
		public static ExternResourceLoader g_ExternResourceLoader = null;

		private static Object Load(string strPath)
		{
			Object obj = g_ExternResourceLoader != null ? g_ExternResourceLoader(strPath) : Resources.Load(strPath);
			if (obj == null) Debug.LogError("KSResource: not found " + strPath);
			return obj;
		}

		public static GameObject Instantiate(string strPath, Transform parent = null)
		{
			GameObject org = Load(strPath) as GameObject;
			if (org == null) return null;
			GameObject go = Object.Instantiate(org, parent);
			go.name = org.name;
			return go;
		}

		/// <summary>
		/// bOnlyLoad가 true면 읽은 에셋(텍스쳐, 애니메이션 클립)을 그대로, 아니면 복제본을 돌려준다.
		/// </summary>
		public static T AssetBundleInstantiate<T>(string strPath, bool bOnlyLoad = false) where T : Object
		{
			T org = Load(strPath) as T;
			if (org == null || bOnlyLoad) return org;
			T copy = Object.Instantiate(org);
			copy.name = org.name;
			return copy;
		}
	}

	/// <summary>
	/// UI 프리팹 생성. 부모를 주지 않으면 UI 카메라 밑에 붙인다.
	/// </summary>
	public static class KSUIManager
	{
		public static GameObject CreateUI(string strPath, Transform parent = null)
		{
			if (parent == null)
			{
				GameObject uiCamera = GameObject.FindGameObjectWithTag("UICamera");
				if (uiCamera != null) parent = uiCamera.transform;
			}
			GameObject go = KSResource.Instantiate(strPath, parent);
			if (go != null && parent != null)
			{
				go.layer = parent.gameObject.layer;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
			}
			return go;
		}
	}
}
