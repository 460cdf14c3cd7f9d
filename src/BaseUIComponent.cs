/*
 * Base UI behaviour with empty initialization hooks to override, and a helper that shows or hides
 * its own game object.
 */
using ObteVex;
using UnityEngine;

public class BaseUIComponent : MonoBehaviour, IComponentInitialize {

	#region override interface IComponentInitialize
	public virtual void ComponentInitialize()
	{
	}
	public virtual void ComponentInitialize(CharacterBase kCharacterBase)
	{
	}

	public virtual void SetActiveGameObject(bool bActive)
	{
		gameObject.SetActive(bActive);
	}
	#endregion
}
