/*
 * Drives the options panel. Awake finds each control under "Panel", seeds it from
 * MainManager.instance, wires its handlers and localizes its labels, then deactivates the panel so
 * it starts hidden. Volume and auto-HP changes go through MainManager.SaveOptionData. Sound
 * changes are also pushed to AudioController categories, and a mute toggle overrides the slider by
 * setting its category to 0. Show re-reads most stored settings and scales the panel in. Hide and
 * ClickClose close it and run the caller's close callback. The Escape key closes the coupon view
 * first when it is open.
 */
using UnityEngine;
using System;
using SOLVITIX;

public class UI_Option : BaseUIComponent
{
	System.Action			m_onCallbackClose;	
	TweenScale				m_TweenScale;
	UISlider		m_FxSndLevel;
	UISlider		m_BgSndLevel;
	UISlider		m_HpAutoLevel;
	UILabel		m_lb_AutoHpPer;
	UIToggle		m_tg_bFxMute;
	UIToggle		m_tg_bBgMute;
	UIToggle		m_tg_VibrationOn;
	UIToggle		m_tg_NotiOn;
	UIToggle		m_tg_CameraShakingOn;
	UIToggle		m_kLowEnergyMode;
	UIButton		m_btGoogleLogOut;
	UIButton		m_btGoogleLogIn;
	UI_Coupon m_uiCoupon;

	#region Mono
	void Awake()
	{
		// Every control is found by its hierarchy name. Renaming these objects in the scene breaks
		// the lookups, and OnSlideLevel's name dispatch as well.
		Transform tf = transform.FindChild("Panel");
		Transform optionRow = tf;
		m_TweenScale = UI_Menu.GetTweener<TweenScale>(tf);
		tf.FindChild("Title").gameObject.AddComponent<UI_MenuTitle>().Set(CDataManager.m_LocalText["option_en"],CDataManager.m_LocalText["option"], true, true);
		UIButton ButtonClose = tf.FindChild("Bt_Close").gameObject.GetComponent<UIButton>();
		EventDelegate.Set(ButtonClose.onClick, () =>
			{
				ClickClose();
			});

		//Option1

		optionRow = tf.FindChild("Sp_Option1");
		m_FxSndLevel= optionRow.FindChild("SL_EffSound").gameObject.GetComponent<UISlider>();
		m_FxSndLevel.value = MainManager.instance.m_FxVolume;
		// Drag end and click both route to OnSlideLevel. The volume is therefore saved and applied
		// when a drag finishes or the bar is tapped, not continuously during the drag.
		UIEventListener.Get(optionRow.FindChild("SL_EffSound").gameObject).onDragEnd += new UIEventListener.VoidDelegate(OnSlideLevel);
		UIEventListener.Get(optionRow.FindChild("SL_EffSound").gameObject).onClick += new UIEventListener.VoidDelegate(OnSlideLevel);
		m_tg_bFxMute= optionRow.FindChild("Tg_EffSound").gameObject.GetComponent<UIToggle>();
		// The effect-mute toggle is on whenever the stored state is anything other than PLAYABLE.
		m_tg_bFxMute.value = MainManager.instance.m_FxMuteState == eTOGGLESTATE.PLAYABLE ? false : true;
		EventDelegate.Set(m_tg_bFxMute.onChange, () =>
		{
			SetSoundMute(m_tg_bFxMute.value, m_tg_bFxMute.gameObject);
		});



		// The minus and plus buttons pass kind 1 and 2. ClickSetVolumeLevel turns these into a
		// step of 0.1.
		UIButton FxVolMinus = optionRow.FindChild("SL_EffSound/Sp_Minus").gameObject.GetComponent<UIButton>();
		EventDelegate.Set(FxVolMinus.onClick, () =>
		{
			ClickSetVolumeLevel(eOPTIONVALUE.OP_FX_VOL, 1);
		});
		UIButton FxVolPlus = optionRow.FindChild("SL_EffSound/Sp_Plus").gameObject.GetComponent<UIButton>();
		EventDelegate.Set(FxVolPlus.onClick, () =>
		{
			ClickSetVolumeLevel(eOPTIONVALUE.OP_FX_VOL, 2);
		});



		//Lb
		optionRow.FindChild("SL_EffSound/Lb").GetComponent<UILabel>().text = CDataManager.m_LocalText["eff_sound"];
		optionRow.FindChild("Tg_EffSound/Lb").GetComponent<UILabel>().text = CDataManager.m_LocalText["mute"];

		
		//Option2
		optionRow = tf.FindChild("Sp_Option2");
		m_BgSndLevel = optionRow.FindChild("SL_BgSound").gameObject.GetComponent<UISlider>();
		m_BgSndLevel.value = MainManager.instance.m_MusicVolume;
		UIEventListener.Get(optionRow.FindChild("SL_BgSound").gameObject).onDragEnd += new UIEventListener.VoidDelegate(OnSlideLevel);
		UIEventListener.Get(optionRow.FindChild("SL_BgSound").gameObject).onClick += new UIEventListener.VoidDelegate(OnSlideLevel);
		m_tg_bBgMute = optionRow.FindChild("Tg_BgSound").gameObject.GetComponent<UIToggle>();
		// Music counts as muted only when the stored state is NOTUSE. Every other state leaves the
		// toggle off.
		if(MainManager.instance.m_MusicMuteState != eTOGGLESTATE.NOTUSE)m_tg_bBgMute.value=false;
		else m_tg_bBgMute.value = true;
		EventDelegate.Set(m_tg_bBgMute.onChange, () =>
		{
			SetSoundMute(m_tg_bBgMute.value, m_tg_bBgMute.gameObject);
		});
		
		
		UIButton BgVolMinus = optionRow.FindChild("SL_BgSound/Sp_Minus").gameObject.GetComponent<UIButton>();
		EventDelegate.Set(BgVolMinus.onClick, () =>
		{
			ClickSetVolumeLevel(eOPTIONVALUE.OP_BG_VOL, 1);
		});
		UIButton BgVolPlus = optionRow.FindChild("SL_BgSound/Sp_Plus").gameObject.GetComponent<UIButton>();
		EventDelegate.Set(BgVolPlus.onClick, () =>
		{
			ClickSetVolumeLevel(eOPTIONVALUE.OP_BG_VOL, 2);
		});
		
		
		
		//Lb
		optionRow.FindChild("SL_BgSound/Lb").GetComponent<UILabel>().text = CDataManager.m_LocalText["bg_sound"];
		optionRow.FindChild("Tg_BgSound/Lb").GetComponent<UILabel>().text = CDataManager.m_LocalText["mute"];

		//AnotherHpPer
		optionRow = tf.FindChild("Sp_Option7");
		m_HpAutoLevel= optionRow.FindChild("SL_BgAutoHp").gameObject.GetComponent<UISlider>();
		m_HpAutoLevel.value = MainManager.instance.m_AutoHpPer;
		UIEventListener.Get(optionRow.FindChild("SL_BgAutoHp").gameObject).onDragEnd += new UIEventListener.VoidDelegate(OnSlideLevel);
		// Only this slider also listens to onDrag, so the auto-HP percent label and MainManager's
		// value follow the thumb while it moves.
		UIEventListener.Get(optionRow.FindChild("SL_BgAutoHp").gameObject).onDrag += new UIEventListener.VectorDelegate(OnSlideDrag);
		UIEventListener.Get(optionRow.FindChild("SL_BgAutoHp").gameObject).onClick += new UIEventListener.VoidDelegate(OnSlideLevel);


		UIButton HpAutoVolMinus = optionRow.FindChild("SL_BgAutoHp/Sp_Minus").gameObject.GetComponent<UIButton>();
		EventDelegate.Set(HpAutoVolMinus.onClick, () =>
		{
			ClickSetAutoHpLevel(1);
		});
		UIButton HpAutoVolPlus = optionRow.FindChild("SL_BgAutoHp/Sp_Plus").gameObject.GetComponent<UIButton>();
		EventDelegate.Set(HpAutoVolPlus.onClick, () =>
		{
			ClickSetAutoHpLevel(2);
		});
		//Lb
		optionRow.FindChild("Lb_AutoHp").GetComponent<UILabel>().text = CDataManager.m_LocalText["AutoHp"];
		m_lb_AutoHpPer= optionRow.FindChild("SL_BgAutoHp/Lb_HpPer").GetComponent<UILabel>();
		// Shown as a whole percent: a stored 0.3 renders as "30%".
		m_lb_AutoHpPer.text = string.Format("{0:F0}%", MainManager.instance.m_AutoHpPer*100);

		
		//Option3
		optionRow = tf.FindChild("Sp_Option3");
		m_tg_NotiOn= optionRow.FindChild("Tg_Switch").gameObject.GetComponent<UIToggle>();
		// Notifications, vibration, camera shaking and low-energy mode are each on only when their
		// stored state is PLAYABLE.
		m_tg_NotiOn.value = MainManager.instance.m_NoticeState == eTOGGLESTATE.PLAYABLE ? true : false;
		EventDelegate.Set(m_tg_NotiOn.onChange, () =>
		{
			this.SetOptionTurnOn(m_tg_NotiOn, eOPTIONVALUE.OP_NOTICE,m_tg_NotiOn.value);
		});
		optionRow.FindChild("Lb").GetComponent<UILabel>().text = CDataManager.m_LocalText["notice"];
		
		//tg_Extra 
		optionRow = tf.FindChild("Sp_Option4");
		m_tg_VibrationOn =optionRow.FindChild("Tg_Switch").gameObject.GetComponent<UIToggle>();	
		m_tg_VibrationOn.value = MainManager.instance.m_VibratioinState == eTOGGLESTATE.PLAYABLE ? true : false;
		EventDelegate.Set(m_tg_VibrationOn.onChange, () =>
		{
			this.SetOptionTurnOn(m_tg_VibrationOn, eOPTIONVALUE.OP_VIBRATION,m_tg_VibrationOn.value);
		});
		optionRow.FindChild("Lb").GetComponent<UILabel>().text = CDataManager.m_LocalText["vibration"];								
		
		optionRow = tf.FindChild("Sp_Option5");
		m_tg_CameraShakingOn =optionRow.FindChild("Tg_Switch").gameObject.GetComponent<UIToggle>();	
		m_tg_CameraShakingOn.value = MainManager.instance.m_CameraShakingState == eTOGGLESTATE.PLAYABLE ? true : false;
		EventDelegate.Set(m_tg_CameraShakingOn.onChange, () =>
		{
			this.SetOptionTurnOn(m_tg_CameraShakingOn, eOPTIONVALUE.OP_CAMERASHAKING,m_tg_CameraShakingOn.value);
		});
		optionRow.FindChild("Lb").GetComponent<UILabel>().text = CDataManager.m_LocalText["camerashaking"];		

		optionRow = tf.FindChild("Sp_Option6");
		m_kLowEnergyMode = optionRow.FindChild("Tg_Switch").gameObject.GetComponent<UIToggle>();	
		m_kLowEnergyMode.value = MainManager.instance.m_eLowEnergyMode == eTOGGLESTATE.PLAYABLE ? true : false;
		EventDelegate.Set(m_kLowEnergyMode.onChange, () =>
		                  {
			SetLowEnergyMode(m_kLowEnergyMode, eOPTIONVALUE.OP_LOWENERGY_MODE,m_kLowEnergyMode.value);
		});
		optionRow.FindChild("Lb").GetComponent<UILabel>().text = CDataManager.m_LocalText["optionLowEnergyMode"];
		
		// 의견보내기
		optionRow = tf.FindChild("Bt_Feedback");
		UIButton btFeedback = optionRow.GetComponent<UIButton>();
		// The feedback button is bound to UserManager's handler, not to this class's
		// ClickFeedback.
		EventDelegate.Set(btFeedback.onClick, UserManager.instance.ClickFeedback);
		optionRow.FindChild("Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["feedback"];

		// Starting inactive lets Show's activeSelf guard pass on the first call.
		gameObject.SetActive(false);
	}

	void Update ()
	{
		// Polled every frame while the panel is active, so Escape behaves like the close button.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			ClickClose();
		}	
	}
	#endregion
	#region Func
	/// <summary>
	/// Closing works in layers. An open coupon view is hidden first and the panel stays up. Only a
	/// second close hides the panel and fires the stored callback.
	/// </summary>
	void ClickClose()
	{
		//쿠폰UI가 켜있으면 쿠폰쪽을 넘긴다
		if(m_uiCoupon!=null && m_uiCoupon.gameObject.activeSelf)
		{
			m_uiCoupon.Hide();
			return;
		}

		Hide(m_onCallbackClose);
	}
	
	void ClickGoogleLogIn()
	{
		string str = "Google 계정에 로그인 하시겠습니까? \n 게임을 다시 시작합니다.";
		UI_Menu.ShowPopupTwoButton(string.Empty, str, CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"], null, ()=>GoToLogIn());
	}
	
	void ClickGoogleLogOut()
	{
		string str = "Google 계정을 로그아웃 합니다 \n 게임을 다시 시작합니다.";
		UI_Menu.ShowPopupTwoButton(string.Empty, str, CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"], null, ()=>GoToLogOut());
	}

	void GoToLogIn()
	{
		// Records the login type to switch to, then runs the same teardown and server logout as
		// signing out.
		MainManager.instance.m_LastLogInType = eLOGIN_TYPE.GUEST_TO_GOOGLE;
		FadeOutNLogOut();
	}

	void GoToLogOut()
	{
		// Signs out of the Google Play service, records GOOGLE as the last login type, then tears
		// down the session.
		CGPGS.Logout();
		MainManager.instance.m_LastLogInType = eLOGIN_TYPE.GOOGLE;
		FadeOutNLogOut();
	}

	void ClickCoupon()
	{
		// The coupon component is created once through SceneManager and reused on later opens.
		// ClickClose and Hide rely on this cached reference.
		if(m_uiCoupon == null)
		{
			m_uiCoupon = SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Coupon) as UI_Coupon;
		}
		m_uiCoupon.Show();
	}

	/// <summary>
	/// Marks the account change and tells the network sender to stop. It then halts event triggers,
	/// the 4v4 PvP ticket timer and the d-pad player, and resets the fade step. Finally it hides
	/// this panel, starts a fade-out and sends the logout message.
	/// </summary>
	void FadeOutNLogOut()
	{
		NetworkManager.instance.m_bChangeAccount = true;
		NetworkManager.instance.networkSender.m_bSendStopCoroutineMsg = true;
		UI_Fade uiFade= SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Fade) as UI_Fade;
		EventTriggerManager.instance.InvokeStop();
		InGameManager.instance.StopCheck4v4PvpTicketTime();
		PlayerManager.instance.m_DpadMovePlayer.DestroyDpadMovePlayer();
		InGameManager.instance.m_fadeOutStep = 0;
		gameObject.SetActive(false);
		uiFade.Init (UI_Fade.eSTATE.OUT, null);
		NetworkManager.instance.networkSender.SendLogOut();
		
	}
	
	void OnSlideLevel(GameObject obj)
	{
		// The setting is chosen by the sender's object name. Volumes reach AudioController only
		// while their mute toggle is off, but they are saved either way.
		if(obj.name.Equals("SL_EffSound"))
		{
			MainManager.instance.SaveOptionData(eOPTIONVALUE.OP_FX_VOL, m_FxSndLevel.value);
			if(!m_tg_bFxMute.value) AudioController.SetCategoryVolume("05_Effect", m_FxSndLevel.value);
		}
		else if(obj.name.Equals("SL_BgSound"))
		{
			MainManager.instance.SaveOptionData(eOPTIONVALUE.OP_BG_VOL, m_BgSndLevel.value);
			if(!m_tg_bBgMute.value) AudioController.SetCategoryVolume("01_Music", m_BgSndLevel.value);

		}
		else if(obj.name.Equals("SL_BgAutoHp"))
		{
			MainManager.instance.SaveOptionData(eOPTIONVALUE.OP_HP_VOL, m_HpAutoLevel.value);
			ClickSetAutoHpValueChage();
			
		}
	}
	void OnSlideDrag(GameObject obj,Vector2 value)
	{
		if(obj.name.Equals("SL_BgAutoHp"))
		{
			MainManager.instance.SaveOptionData(eOPTIONVALUE.OP_HP_VOL, m_HpAutoLevel.value);
			ClickSetAutoHpValueChage();
		}
	}
	
	/// <summary>
	/// Kind 1 lowers and kind 2 raises the slider by 0.1, for example 0.5 becomes 0.4. The value is
	/// then read back from the slider, saved, and applied unless muted. Any other kind just
	/// re-saves the current value.
	/// </summary>
	void ClickSetVolumeLevel(eOPTIONVALUE type, int kind)
	{
		switch(type)
		{
		case eOPTIONVALUE.OP_FX_VOL:
			if (kind == 1)
			{
				m_FxSndLevel.value-=0.1f;
			}
			else if (kind == 2)
			{
				m_FxSndLevel.value+=0.1f;
			}
			MainManager.instance.SaveOptionData(eOPTIONVALUE.OP_FX_VOL, m_FxSndLevel.value);
			if(!m_tg_bFxMute.value) AudioController.SetCategoryVolume("05_Effect", m_FxSndLevel.value);
			break;
		case eOPTIONVALUE.OP_BG_VOL:
			if (kind == 1)
			{
				m_BgSndLevel.value-=0.1f;
			}
			else if (kind == 2)
			{
				m_BgSndLevel.value+=0.1f;
			}
			MainManager.instance.SaveOptionData(eOPTIONVALUE.OP_BG_VOL, m_BgSndLevel.value);;
			if(!m_tg_bBgMute.value) AudioController.SetCategoryVolume("01_Music", m_BgSndLevel.value);
			break;
		}
	}
	void SetAutoHpValue()
	{
		m_lb_AutoHpPer.text = string.Format("{0:F0}%", m_HpAutoLevel.value*100);
	}
	/// <summary>
	/// Copies the slider into MainManager.m_AutoHpPer and refreshes the percent label. Saving is
	/// left to the callers.
	/// </summary>
	void ClickSetAutoHpValueChage()
	{
		MainManager.instance.m_AutoHpPer = m_HpAutoLevel.value;
		m_lb_AutoHpPer.text = string.Format("{0:F0}%", m_HpAutoLevel.value*100);
	}
	
	/// <summary>
	/// Steps the auto-HP threshold by 0.1, for example 0.3 to 0.4, which shows "40%". It always
	/// saves the slider's resulting value, even for an unknown kind.
	/// </summary>
	void ClickSetAutoHpLevel(int kind)
	{
		if (kind == 1)
		{
			m_HpAutoLevel.value-=0.1f;
			MainManager.instance.m_AutoHpPer= m_HpAutoLevel.value;
			m_lb_AutoHpPer.text = string.Format("{0:F0}%", m_HpAutoLevel.value*100);
		}
		else if (kind == 2)
		{
			m_HpAutoLevel.value+=0.1f;
			MainManager.instance.m_AutoHpPer= m_HpAutoLevel.value;
			m_lb_AutoHpPer.text = string.Format("{0:F0}%", m_HpAutoLevel.value*100);
		}		
		MainManager.instance.SaveOptionData(eOPTIONVALUE.OP_HP_VOL, m_HpAutoLevel.value);
	}
	void SetSoundMute(bool muteSW, GameObject obj)
	{
		// A muted toggle is stored as OFF and an unmuted one as ON.
		int muteState = muteSW ? (int)eTOGGLESTATE.OFF : (int)eTOGGLESTATE.ON;
		if(obj.name.Equals("Tg_EffSound"))
		{
			MainManager.instance.SaveOptionData(eOPTIONVALUE.OP_FX_MUTE, muteState);
			// Muting sets the category to 0 but leaves the slider value alone, so unmuting
			// restores the last chosen level.
			if(muteSW) AudioController.SetCategoryVolume("05_Effect", 0.0f);
			else AudioController.SetCategoryVolume("05_Effect", m_FxSndLevel.value);
		}			
		else if(obj.name.Equals("Tg_BgSound"))
		{
			MainManager.instance.SaveOptionData(eOPTIONVALUE.OP_BG_MUTE, muteState);
			if(muteSW) AudioController.SetCategoryVolume("01_Music", 0.0f);
			else AudioController.SetCategoryVolume("01_Music", m_BgSndLevel.value);
		}			
			
	}
	
	/// <summary>
	/// Saves ON or OFF for the given option and shows the Sp_Off sprite under the toggle only when
	/// it is off.
	/// </summary>
	void SetOptionTurnOn(UIToggle tgObj, eOPTIONVALUE type, bool turnOn)
	{
		int state = turnOn ? (int)eTOGGLESTATE.ON : (int)eTOGGLESTATE.OFF;

		MainManager.instance.SaveOptionData(type, state);
		
		UISprite spOff = tgObj.transform.FindChild("Sp_Off").GetComponent<UISprite>();
		if(!turnOn)spOff.gameObject.SetActive(true);							
		else spOff.gameObject.SetActive(false);			


		// Enabling vibration gives one vibration as immediate feedback.
		if(type == eOPTIONVALUE.OP_VIBRATION)
		{
			if(turnOn == true)
			{
				Vib();
			}
		}
		
	}


	void SetOptionTurnOn(eOPTIONVALUE type, UIButton btn, eTOGGLESTATE state)
	{		
		UISprite spOn	= btn.transform.FindChild("Sp_On").GetComponent<UISprite>();
		UISprite spOff	= btn.transform.FindChild("Sp_Off").GetComponent<UISprite>();		
	}

	/// <summary>
	/// Vibrates only on Android, iPhone and WP8 players. Other platforms do nothing.
	/// </summary>
	public void Vib()
	{
		if(Application.platform == RuntimePlatform.Android
			|| Application.platform == RuntimePlatform.IPhonePlayer
			|| Application.platform == RuntimePlatform.WP8Player)
			Handheld.Vibrate();
	}


	/// <summary>
	/// Works like SetOptionTurnOn, and also switches the LowEnergyMode singleton to match the
	/// toggle.
	/// </summary>
	void SetLowEnergyMode(UIToggle tgObj, eOPTIONVALUE type, bool turnOn)
	{
		int state = turnOn ? (int)eTOGGLESTATE.ON : (int)eTOGGLESTATE.OFF;

		MainManager.instance.SaveOptionData(type, state);
		
		UISprite spOff = tgObj.transform.FindChild("Sp_Off").GetComponent<UISprite>();

		LowEnergyMode lowEnergyMode = LowEnergyMode.Instance;

		if(!turnOn)
		{
			spOff.gameObject.SetActive(true);							
			lowEnergyMode.Switch(ELowEnergyMode.OFF);
		}
		else
		{
			spOff.gameObject.SetActive(false);			
			lowEnergyMode.Switch(ELowEnergyMode.ON);
		}
		
		
		if(type == eOPTIONVALUE.OP_VIBRATION)
		{
			if(turnOn == true)
			{
				Vib();
			}
		}
	}

	void ClickFeedback()
	{
		string addr = "feedback@studio.example";
		string subject = EscapeURL( CDataManager.m_LocalText["mail_subject"] );
		// The body gathers the user ID, character name, device model and OS, and is escaped as one
		// string.
		string body = EscapeURL( "User ID : " + UI_Menu.USER_ID + "\n" +
		                        "\nCharater ID : " + UI_Menu.GetCurrPlayerInfo().strName + 
		                        "\n" +
		                        "\nDevice Model : " + SystemInfo.deviceModel + 
		                        "\n" +
		                        "\nDevice OS : " + SystemInfo.operatingSystem + 
		                        "\n\n\n\n");
		Application.OpenURL("mailto:" + addr + "?subject=" + subject + "&body=" + body);
		
	}

	string EscapeURL (string _url)
	{
		return WWW.EscapeURL(_url).Replace("+", "%20");
	}
	
	#endregion
	#region Show / Hide
	public void Show (System.Action _onClose)
	{
		// Returns early if the panel is already open, so the stored close callback is not replaced
		// and the tween is not replayed.
		if (this.gameObject.activeSelf)
		{
			return;
		}
		this.gameObject.SetActive(true);	

		m_onCallbackClose = _onClose;

		// Re-reads the stored sound, vibration, notification and camera-shaking settings. The
		// auto-HP slider and low-energy toggle keep their current values.
		m_FxSndLevel.value = MainManager.instance.m_FxVolume; 
		m_tg_bFxMute.value = MainManager.instance.m_FxMuteState == eTOGGLESTATE.PLAYABLE ? false : true;        
		m_BgSndLevel.value = MainManager.instance.m_MusicVolume; 
		if(MainManager.instance.m_MusicMuteState != eTOGGLESTATE.NOTUSE)m_tg_bBgMute.value=false;
		else m_tg_bBgMute.value = true;

		m_tg_VibrationOn.value = MainManager.instance.m_VibratioinState == eTOGGLESTATE.PLAYABLE ? true : false;
		m_tg_NotiOn.value = MainManager.instance.m_NoticeState == eTOGGLESTATE.PLAYABLE ? true : false;
		m_tg_CameraShakingOn.value = MainManager.instance.m_CameraShakingState == eTOGGLESTATE.PLAYABLE ? true : false;
		
		
		// Starting at zero scale makes the tween grow the panel into view. The callback snaps it
		// to full scale at the end.
		m_TweenScale.transform.localScale = Vector3.zero;
		UI_Menu.PlayTweenScale (m_TweenScale, () =>
		{
			m_TweenScale.transform.localScale = Vector3.one;
		});		
	}

	public void Hide(System.Action _onFinish = null)
	{
		// Returns early if the panel is already hidden, so the finish callback cannot run twice.
		if (!this.gameObject.activeSelf)
		{
			return;
		}

		//보이고 있었으면 쿠폰도 끄자
		if(m_uiCoupon != null) m_uiCoupon.Hide();

		// The panel is deactivated before the callback runs.
		this.gameObject.SetActive(false);

		if (_onFinish != null)
		{
			_onFinish();
		}
	}
	
	#endregion

}
