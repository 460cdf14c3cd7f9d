/*
 * Sets up one row of the raid list, which holds a normal and a heroic stage. Init stores both
 * maps, hides both selection markers, sets the open and closed background sprites, and binds each
 * background button to a callback from the caller. Selection markers are shown later by the
 * caller, not by this row.
 */
using ObteVex;
using UnityEngine;

public class UI_PopupRaidDungeonInfoContents : MonoBehaviour 
{
	#region Enum,Struct
	public enum eSTATE
	{
		SELECT,
		NONSELECT,
		ADD_SLOT,
		CREATE_CHARACTER,
	}
	#endregion

	#region Variables
	private MapData m_NormalMapData;
	private MapData m_HeoricMapData;
	#endregion

	#region Functions
	public void Init(MapData normalMap, MapData hericMap,
	                 string normalMapSprite, string heroicMapSprite, string closeMapSprite,
					 EventDelegate.Callback callbackClick,
					 EventDelegate.Callback callbackClick2)
	{
		m_NormalMapData = normalMap;
		m_HeoricMapData = hericMap;

		var normalClose = transform.Find("UI_Content0/UI_Close").gameObject;
		var heroicClose = transform.Find("UI_Content1/UI_Close").gameObject;
		var normalOpen = transform.Find("UI_Content0/UI_Open").gameObject;
		var heroicOpen = transform.Find("UI_Content1/UI_Open").gameObject;

		var normalSelect = transform.Find("UI_Content0/Sp_Select").gameObject;
		var heroicSelect = transform.Find("UI_Content1/Sp_Select").gameObject;

		// Both markers start hidden; the popup's ClickRaidMap shows the chosen one.
		normalSelect.SetActive(false);
		heroicSelect.SetActive(false);

		transform.Find("UI_Content0/UI_Open/Sp_Back").GetComponent<UISprite>().spriteName = normalMapSprite;
		transform.Find("UI_Content1/UI_Open/Sp_Back").GetComponent<UISprite>().spriteName = heroicMapSprite;
		// One closed sprite is shared by both stages of the row.
		transform.Find("UI_Content0/UI_Close/Sp_Back").GetComponent<UISprite>().spriteName = closeMapSprite;
		transform.Find("UI_Content1/UI_Close/Sp_Back").GetComponent<UISprite>().spriteName = closeMapSprite;

		var normalBtn = transform.Find("UI_Content0/Bt_Background").GetComponent<UIButton>();
		// The wrapper calls the supplied callback at click time. Set replaces any earlier handler,
		// so rerunning Init does not add duplicates.
		EventDelegate.Set(normalBtn.onClick, new EventDelegate.Callback(()=> callbackClick()));

		var heroicBtn = transform.Find("UI_Content1/Bt_Background").GetComponent<UIButton>();
		EventDelegate.Set(heroicBtn.onClick, new EventDelegate.Callback(()=> callbackClick2()));
	}
	#endregion
}
