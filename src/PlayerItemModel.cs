/*
 * Groups a model type, its asset path and its GameObject.
 */
using UnityEngine;

using blame_messages;

public class PlayerItemModel : object
{
	public			int			ModelType;
	public			string		ModelObjPath;
	public			GameObject	ModelObject;
}
