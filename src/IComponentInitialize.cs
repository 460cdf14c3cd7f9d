using UnityEngine;

/// <summary>
/// 게임에서 사용할 클래스들의 Component를 Add시킨 Object에 대한 초기화를 담당합니다.
/// None static 이어야 합니다.
/// 클래스 상속구조는 IComponentInitialize 가 가장 상단.
/// 
/// 주의 : 상속구조 생각해 여러번 호출 안되게 항상 신경써 주세요!
/// </summary>
public interface IComponentInitialize
{
    /// <summary>
    /// The two overloads are separate members, and an implementer must supply both.
    /// </summary>
    void ComponentInitialize();
    void ComponentInitialize( CharacterBase kCharacterBase );
    /// <summary>
    /// This is part of the initialization contract alongside ComponentInitialize.
    /// </summary>
    void SetActiveGameObject( bool bActive );

}
