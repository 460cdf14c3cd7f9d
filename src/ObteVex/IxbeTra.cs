using UnityEngine;
namespace ObteVex
{
	public class IxbeTra : MonoBehaviour
	{
		#region PublicFunction
		///<summary>
		/// IxbeTra 초기화
		///</summary>
		public virtual void Initialize()									{}
		///<summary>
		/// IxbeTra 함수 실행
		///</summary>
		public virtual void Process()									{}
		///<summary>
		/// IxbeTra 삭제
		///</summary>
		public virtual void Destroy()									{}
		#endregion

		#region Helper
		/// <summary>
		/// MainManager.instance must already exist when this runs, or setting the parent fails.
		/// </summary>
		protected static GameObject CreateManager(string strName) {
			// 관리하기 쉽게하기위해 부모는 메인매니저 밑으로 지정해준다
			GameObject manager = new GameObject(strName);
			manager.transform.parent = MainManager.instance.transform;
			return manager;
		}
		#endregion
	}
}
