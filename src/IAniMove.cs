using UnityEngine;

/// <summary>
/// 애니메이션에 이벤트를 넣기 위한 인터페이스
/// </summary>
public interface IAniMove
{	
	///<summary> AnimationDataCtrl.Initialize() 에서 사용됩니다.
	///<remarks> 
	/// <para>각 CharacterMotion 클래스에서 구현</para>
	/// <para>class CharacterMotionHeroBlader, class CharacterMotionSummonPower 참고</para>
	/// </remarks>
	///</summary>
	UnityEngine.GameObject gameObj
	{
		// This is get-only, so implementers decide where the object comes from.
		get;
	}
	
	///<summary> AnimationDataCtrl.Initialize() 에서 사용됩니다.
	///<remarks> 
	/// <para>각 CharacterMotion 클래스에서 구현</para>
	/// <para>class CharacterMotionHeroBlader, class CharacterMotionSummonPower 참고</para>
	/// </remarks>
	///</summary>
	string id
	{
		get;
	}
	
	///<summary> AnimationDataCtrl.Initialize() 에서 사용됩니다.
	///<remarks> 
	/// <para>각 CharacterMotion 클래스에서 구현</para>
	/// <para>class CharacterMotionHeroBlader, class CharacterMotionSummonPower 참고</para>
	/// </remarks>
	///</summary>
	float speed
	{
		// This is read-only, so callers cannot change the speed through this interface.
		get;
	}
}
