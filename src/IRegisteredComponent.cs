using System;
using UnityEngine;

/// <summary>
/// 게임에서 사용할 Component가 붙은 Object 를 구분하기 위한 Interface.
/// Component를 Add 시킨 Object 가 붙여줘야 합니다.
/// 주의 : 상속은 상상하지 말아 주세요~! 상속 처리시 문제 생기지 않도록 새로 만들었습니다.
/// </summary>
public interface IRegisteredComponent
{
    /// <summary>
    /// 무조건 구현
    /// </summary>
    /// <returns></returns>
	Type GetRegisteredComponentBaseClassType();
}
