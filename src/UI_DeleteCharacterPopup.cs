/*
 * Runs the delete-character confirmation popup. Init finds the confirm button, cancel button, text
 * input and block sprite, and gives the confirm click to the caller's callback. After that, Update
 * shows the confirm button only while the input exactly equals a fixed phrase. Cancel removes the
 * popup.
 */
using UnityEngine;

public class UI_DeleteCharacterPopup : BaseUIComponent
{
	private UIInput m_input;

	private UIButton m_btConfirm;

	private GameObject m_goConfirmBlock;

	public void Init(EventDelegate.Callback deleteCallback)
	{
		this.m_btConfirm = base.transform.FindChild("Bt_Confirm").GetComponent<UIButton>();
		// What confirming does is left entirely to the callback the caller passes in.
		EventDelegate.Set(this.m_btConfirm.onClick, deleteCallback);
		UIButton cancelButton = base.transform.FindChild("Bt_Cencel").GetComponent<UIButton>();
		EventDelegate.Set(cancelButton.onClick, delegate()
		{
			this.ClickCencel();
		});
		this.m_input = base.transform.FindChild("Input").GetComponent<UIInput>();
		this.m_goConfirmBlock = base.transform.FindChild("Sp_Confirm_Block").gameObject;
	}

	private void Update()
	{
		// Until Init has run, m_input is null and Update does nothing.
		if (this.m_input != null)
		{
			// The check is an exact string match, case and spacing included. Any other text,
			// including an empty field, keeps the block up and the confirm button hidden.
			if (this.m_input.value != "지금삭제")
			{
				// Each SetActive is guarded by the current state, so it only runs when the state
				// actually has to change and not on every frame.
				if (!this.m_goConfirmBlock.activeSelf)
				{
					this.m_goConfirmBlock.SetActive(true);
				}
				if (this.m_btConfirm.gameObject.activeSelf)
				{
					this.m_btConfirm.gameObject.SetActive(false);
				}
			}
			else
			{
				if (this.m_goConfirmBlock.activeSelf)
				{
					this.m_goConfirmBlock.SetActive(false);
				}
				if (!this.m_btConfirm.gameObject.activeSelf)
				{
					this.m_btConfirm.gameObject.SetActive(true);
				}
			}
		}
	}

	private void ClickCencel()
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.DeleteCharacterPopup);
	}
}
