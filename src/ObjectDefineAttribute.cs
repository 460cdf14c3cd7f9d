using System;

//! 오브젝트 경로 정의 enum 표시 (각 값은 ToStringPath 로 프리팹 안의 경로를 가진다)
[AttributeUsage(AttributeTargets.Enum)]
public class ObjectDefineAttribute : Attribute
{
}
