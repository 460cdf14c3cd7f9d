/*
 * Lazily creates, returns or destroys a single child named "Cursor" under the grid.
 */
using UnityEngine;

public class DungeonMasterKitGrid : MonoBehaviour 
{
	public bool enableLevelEditor = true;

	public void ClearCursor()
	{
		Transform cursor = this.transform.FindChild("Cursor");
		if(cursor != null)
		{
			// DestroyImmediate removes it at once, which also works in edit mode.
			DestroyImmediate(cursor.gameObject);
		}
	}

	public Transform GetCursorTransform( )
	{
		Transform cursor = this.transform.FindChild("Cursor");
		if(cursor == null)
		{
			cursor = new GameObject("Cursor").transform;
			cursor.parent = this.transform;
		}

		return cursor;
	}

}
