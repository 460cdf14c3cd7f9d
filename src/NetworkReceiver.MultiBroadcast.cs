/*
 * Handles multiplayer network replies and broadcasts for NetworkReceiver. Each handler casts the
 * body to a FunMessage, pulls the typed payload out with Fun.FunapiMessage.GetMessage, returns
 * early if that yields null, and then writes the result into game state. The move broadcast
 * corrects remote characters through m_fCorrectionSpeed and their AI move state. The attack and
 * active-skill broadcasts sync HP, facing and position, start attack or skill states, and apply
 * hits, reaction buffs and link or chain buffs. LinkSkillProcess and ChainSkillProcess read the
 * same per-target buff_list from the front, and each removes the entries it reads. The remaining
 * handlers close raid and PvP sessions and relay rank-reward and jewel-compose results to the UI.
 */
using UnityEngine;
using System.Collections.Generic;
using blame_messages;

public partial class NetworkReceiver {
	/// <summary>
	/// Applies one move broadcast. A message about another object drives that character's AI. A
	/// message about the local player's own object is used only to measure ping. A message about
	/// another object whose type equals eMoveType.eMAX matches neither branch and is ignored.
	/// </summary>
	public void ReceiveBroadcastMoveRepl(string strMessageType, object body)
	{
		// Moves are handled only while the status is ePLAY; a broadcast that arrives in any other
		// status is dropped, not queued.
		if (InGameManager.instance.m_eStatus != InGameManager.eSTATUS.ePLAY)	return;

		funapi.network.fun_message.FunMessage message = body as funapi.network.fun_message.FunMessage;
		object tempObj = Fun.FunapiMessage.GetMessage(message, Fun.MessageType.BROADCAST_MOVE_REPL);
		if (tempObj == null) return;
		blame_messages.BroadcastMoveRepl msg = tempObj as blame_messages.BroadcastMoveRepl;
		// MYPLAYER_INDEX picks the local player's entry, and its m_IngameObjectID decides which
		// branch this message takes.
		if (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.m_IngameObjectID != msg.object_id && msg.type != (byte)(eMoveType.eMAX))
		{
				CharacterBase charbase = InGameManager.instance.FindCharacterBase(msg.object_id);

				if( charbase != null)
				{
					// While m_bHostPlay is set, NPC movement is not taken from the broadcast; PCs
					// whose m_OnlineUser is false are skipped the same way.
					if(charbase.m_CharacterType==eCharacter.eNPC && InGameManager.instance.m_bHostPlay)
						return;
					if(charbase.m_CharAi.m_eType==eAIType.ePC && !charbase.m_CharAi.m_OnlineUser)
						return;

					// A zero speed is dropped for the NPC, hero NPC and PC AI types; only other AI
					// types carry on with speed 0.
					if(msg.speed==0)
					{
						switch(charbase.m_CharAi.m_eType)
						{
						case eAIType.eNPC:
						case eAIType.eHERONPC:
							return;
						case eAIType.ePC:
							return;
						}
					}

					// end_pos is the destination and current_pos is the sender's position when the
					// message was sent; both are compared below as squared distances.
					Vector3 endpos = new Vector3(msg.end_pos.x,msg.end_pos.y,msg.end_pos.z);
					Vector3 currentpos = new Vector3(msg.current_pos.x,msg.current_pos.y,msg.current_pos.z);
					Vector3 direction = new Vector3(msg.direction.x,msg.direction.y,msg.direction.z);

					// A jump is not replayed. Within squared distance 2 (about 1.41 units) of
					// end_pos the message is ignored. Farther away, it is rewritten as a stop so
					// the stop branch below corrects the position.
					if(msg.type ==(byte)eMoveType.eJUMP)
					{
						{
							float distance = (charbase.m_MyObj.transform.position-endpos).sqrMagnitude;
							if(distance > 2.0f)
								msg.type = (byte)eMoveType.eSTOP;
							else
								return;
						}
					}
					// A teleport places the object at end_pos and returns, so correction speed,
					// facing and the AI move state stay as they were.
					if(msg.type == (byte)eMoveType.eTELEPORT)
					{
						charbase.m_MyObj.transform.position = endpos;

						return;
					}

					// For movement types, the correction speed compares how far the local object
					// is from end_pos with how far the sender was from it.
					if(msg.type != (byte)eMoveType.eSTOP)
					{
						float distance = (charbase.m_MyObj.transform.position-endpos).sqrMagnitude;
						float distance2 = (currentpos-endpos).sqrMagnitude;
						// Already within about 1.41 units of end_pos, so the correction is zeroed.
						if(distance <= 2.0f)
						{
							charbase.m_CharAi.m_fCorrectionSpeed =0.0f;
						}
						else if(distance > distance2)
						{
							// Reached only when the local object is farther from end_pos than the
							// sender was, meaning it lags behind. This measures the gap to the
							// sender's current_pos.
							float length = (charbase.m_MyObj.transform.position-currentpos).sqrMagnitude;
							// More than 6 units (squared 36) from current_pos: the object is
							// snapped there and moves without extra catch-up speed.
							if(length > 36.0f)
							{
								charbase.m_CharAi.transform.position = currentpos;
								charbase.m_CharAi.m_fCorrectionSpeed =0.0f;
							}
							else
							{
								// The sender was already at end_pos (squared distance under
								// 0.001), so catch-up runs at half the message speed, e.g. 2.5 at
								// speed 5.
								if(distance2 < 0.001f)
								{
									charbase.m_CharAi.m_fCorrectionSpeed = msg.speed*0.5f;
								}
								else
								{
									// GetSqrt receives the squared distances truncated to int, so
									// a squared distance of 50.7 is passed as 50.
									float sqrt_distance1 = UtilManager.instance.GetSqrt((int)(distance));
									float sqrt_distance2 = UtilManager.instance.GetSqrt((int)(distance2));

									if((sqrt_distance1 - sqrt_distance2) > 1.0f)
									{
										// For a nonzero speed the expression reduces to
										// sqrt_distance1 minus sqrt_distance2, the lag in units.
										// For example, values 7 and 3 at speed 5 give 4; at speed
										// 2 the clamp below lowers that to 2.
										charbase.m_CharAi.m_fCorrectionSpeed = (((float)sqrt_distance1/msg.speed) - ((float)sqrt_distance2/msg.speed))*msg.speed;
									}
									else
									{
										// A lag of one unit or less gets a small correction of 5%
										// of speed, e.g. 0.25 at speed 5.
										charbase.m_CharAi.m_fCorrectionSpeed = msg.speed*0.05f;
									}
								}

								
								if(charbase.m_CharAi.m_fCorrectionSpeed > msg.speed)
									charbase.m_CharAi.m_fCorrectionSpeed = msg.speed;
							}
						}
						// This clamp runs on every non-stop path, so a correction speed left over
						// from an earlier message never exceeds this message's speed.
						if(charbase.m_CharAi.m_fCorrectionSpeed > msg.speed)
							charbase.m_CharAi.m_fCorrectionSpeed = msg.speed;

						// A new movement ends a crowd-control reaction buff at the front and
						// breaks the current NPC action before the move state is set.
						BuffData_ReAction pSpecialBuff = charbase.m_BuffController.FindFrontReActionBuff();
						if (pSpecialBuff != null && (int)pSpecialBuff.m_iReActionType == (int)BuffData.eReActionType.CC) 
						{
							charbase.m_BuffController.BuffEnd(pSpecialBuff);
							NpcActionController ac = charbase.m_CharAi.GetAIController ();
							if(ac!=null)
							{
								ac.BreakCurAction(NpcAction.eNPpcActionType.eBEATTACKTED);
							}
						}

					}
					else
					{
						// While a CC reaction buff is at the front, the whole stop is ignored,
						// including the correction speed and the AI move state below.
						BuffData_ReAction pSpecialBuff = charbase.m_BuffController.FindFrontReActionBuff();
						if (pSpecialBuff != null && (int)pSpecialBuff.m_iReActionType == (int)BuffData.eReActionType.CC)
						{
							
							//LookAtTween 떄문에 stop에서 방향을 제어하면 않된다.
							return;
						}

						// On a stop, an object more than 5 units (squared 25) from end_pos keeps
						// full message speed to close the gap; closer than that, the correction is
						// zeroed.
						float distance = (charbase.m_MyObj.transform.position-endpos).sqrMagnitude;
						if(distance > 25.0f)
							charbase.m_CharAi.m_fCorrectionSpeed = msg.speed;
						else 
							charbase.m_CharAi.m_fCorrectionSpeed = 0.0f;

						// direction is added to the current position, so it acts as a heading
						// rather than a world point.
						charbase.LookAtY(charbase.m_MyObj.transform.position+direction);
					}

					// The move type is stored on the AI on every path that reaches here; teleports
					// and jumps ignored at close range never get this far.
					charbase.m_CharAi.m_eMoveType = (eMoveType)msg.type;

					// end_pos goes to the SetMoveState of the matching AI class. Other AI types
					// get the move type and correction speed but no new target.
					switch(charbase.m_CharAi.m_eType)
					{
					case eAIType.eHERONPC:
						((HeroNpcAI)charbase.m_CharAi).SetMoveState(endpos,0.0f);
						break;
					case eAIType.eNPC:
						((NpcAI)charbase.m_CharAi).SetMoveState(endpos,null,0.0f);
						break;
					case eAIType.ePC:
						((AutoAI)charbase.m_CharAi).SetMoveState(endpos,0.0f);
						break;
					}
				}
		}
		else if (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.m_IngameObjectID == msg.object_id)
		{
			// On the echo of its own move, ping is the Time.time elapsed since m_fPingTime.
			NetworkManager.instance.m_fPing=Time.time - NetworkManager.instance.m_fPingTime;
		}
	}

	/// <summary>
	/// Applies the link-skill buffs for one hit on one target, reading one buff_list entry per
	/// affect code. A value of 1 adds the buff, 2 may show a resist marker, and any other value is
	/// only consumed. It then recurses into the link skill's own link for the same hit index. For
	/// example, with buff_list [1,2,1] and a link skill with two affect codes, index 0 adds a buff,
	/// index 1 may show resist, and [1] is left for the next link level.
	/// </summary>
	void LinkSkillProcess(List<long> p_ApplyBuffList, CharacterBase p_Srcchar , CharacterBase p_Destchar , SkillDataInfo.SkillInfo p_SkillInfo,long p_iHit,Vector3 p_TargetPos,Vector3 p_ServerPos)
	{
		// p_iHit indexes link_Skill_Code, so the skill needs more link codes than the hit index.
		// The recursion stops once the list is empty, there is no code for this index, or
		// GetAttackInfo returns null.
		if(p_SkillInfo.link_Skill_Code.Count > p_iHit && p_ApplyBuffList.Count!=0)
		{
			CAttackInfo pLinkSkillInfo = p_Srcchar.GetAttackInfo( p_SkillInfo.link_Skill_Code[(int)p_iHit]);
			if(pLinkSkillInfo == null)
				return;

			bool bEnemy = CharacterBase.IsEnemy(p_Srcchar ,p_Destchar);
			for (int i = 0; i < pLinkSkillInfo.skillinfo.system_Affect_Code.Count; i++)
			{
				// Only the front entry is read, and it is removed at the end of each iteration, so
				// entries line up with affect-code indices in order.
				if (p_ApplyBuffList[0] == 1)
				{
					// A buff is applied only when target_State fits the relation between the
					// characters: friendly to non-enemies, hostile to enemies, or all.
					if((!bEnemy && pLinkSkillInfo.skillinfo.target_State == eTargetState.eFRIENDLY) ||
					   (bEnemy && pLinkSkillInfo.skillinfo.target_State == eTargetState.eHOSTILE) ||
					   pLinkSkillInfo.skillinfo.target_State == eTargetState.eALL)
					{
						// A link skill that targets self applies only when source and destination
						// are the same character.
						if((pLinkSkillInfo.skillinfo.target_Type != eTargetType.eSELF) || (p_Srcchar == p_Destchar))
						{
							p_Srcchar.m_SkillNetReturnData.m_Target = p_Destchar;

							p_Destchar.m_HitSkillNetData.m_NetBuffData.Add(BuffController.CreateBuffFactory(p_Srcchar, p_Destchar.m_BuffController, pLinkSkillInfo.skillinfo, i));
							// The buff just created is the last item in m_NetBuffData, which is
							// why the count minus one reaches it.
							p_Destchar.m_HitSkillNetData.m_NetBuffData[ p_Destchar.m_HitSkillNetData.m_NetBuffData.Count -1].m_bDontprevent=true;

							// Only for reaction buffs, the target turns toward the attacker's
							// server position before it is placed at p_TargetPos.
							if( p_Destchar.m_HitSkillNetData.m_NetBuffData[ p_Destchar.m_HitSkillNetData.m_NetBuffData.Count -1].m_eBuffStyle == BuffData.BUFF_STYLE.BUFF_STYLE_REACTION)
							{
								p_Destchar.LookAtY(p_ServerPos);
							}
							p_Destchar.m_MyObj.transform.position = p_TargetPos;	
						}
					}
				}
				else if (p_ApplyBuffList[0] == 2)
				{
					// The resist marker concerns only the local player (charUniqID 0, marked
					// myself below) as source or target. It appears when the buff would be a
					// reaction and the target has no front reaction buff; no buff is added in this
					// case.
					if(p_Srcchar.charUniqID == 0 || p_Destchar.charUniqID == 0)
					{
						BuffData linkBuff = BuffController.CreateBuffFactory(p_Srcchar, p_Destchar.m_BuffController, pLinkSkillInfo.skillinfo, i);
						if(linkBuff != null && linkBuff.m_eBuffStyle == BuffData.BUFF_STYLE.BUFF_STYLE_REACTION)
						{
							if(p_Destchar.m_BuffController.FindFrontReActionBuff()==null)
							{
								if(p_Destchar.charUniqID==0)//myself
									p_Destchar.m_damageUI.ShowStateUi(DamageUI.eDamage_UI_State.eResistMe);
								else
									p_Destchar.m_damageUI.ShowStateUi(DamageUI.eDamage_UI_State.eResistOther);
							}
						}
					}
				}

				// This removes the entry from the caller's list, which is the message's buff_list
				// itself. ChainSkillProcess, called afterwards with the same list, sees only what
				// is left.
				p_ApplyBuffList.RemoveAt(0);
				if(p_ApplyBuffList.Count==0)
					return;

			}
			// The next level uses the link skill's own skillinfo with the same p_iHit.
			LinkSkillProcess(p_ApplyBuffList,p_Srcchar,p_Destchar,pLinkSkillInfo.skillinfo,p_iHit,p_TargetPos,p_ServerPos);
		}
	}

	/// <summary>
	/// Works like LinkSkillProcess but takes its codes from chain_Affect_Code. Every entry of 1
	/// adds the buff, turns the target and places it, with no target-state or self check. Other
	/// values are only consumed. Whatever remains goes on through LinkSkillProcess with the chain
	/// skill's info.
	/// </summary>
	void ChainSkillProcess(List<long> p_ApplyBuffList, CharacterBase p_Srcchar , CharacterBase p_Destchar , SkillDataInfo.SkillInfo p_SkillInfo,long p_iHit,Vector3 p_TargetPos,Vector3 p_ServerPos)
	{
		if(p_SkillInfo.chain_Affect_Code.Count > p_iHit && p_ApplyBuffList.Count!=0)
		{
			CAttackInfo pChainSkillInfo = p_Srcchar.GetAttackInfo( p_SkillInfo.chain_Affect_Code[(int)p_iHit]);

			if(pChainSkillInfo == null)
				return;

			for (int i = 0; i < pChainSkillInfo.skillinfo.system_Affect_Code.Count; i++)
			{

				if (p_ApplyBuffList[0] == 1)
				{
					p_Srcchar.m_SkillNetReturnData.m_Target = p_Destchar;
					
					p_Destchar.m_HitSkillNetData.m_NetBuffData.Add(BuffController.CreateBuffFactory(p_Srcchar, p_Destchar.m_BuffController, pChainSkillInfo.skillinfo, i));
					p_Destchar.m_HitSkillNetData.m_NetBuffData[ p_Destchar.m_HitSkillNetData.m_NetBuffData.Count -1].m_bDontprevent=true;

					Vector3 targetpos = p_TargetPos;

					{
						// Unlike the link path, the target turns toward the server position for
						// every applied buff, not only for reactions.
						p_Destchar.LookAtY(p_ServerPos);
					}

					p_Destchar.m_MyObj.transform.position = targetpos;	
					
				}


				p_ApplyBuffList.RemoveAt(0);
				if(p_ApplyBuffList.Count==0)
					return;
				
			}
			LinkSkillProcess(p_ApplyBuffList,p_Srcchar,p_Destchar,pChainSkillInfo.skillinfo,p_iHit,p_TargetPos,p_ServerPos);
		}
	}

	/// <summary>
	/// Applies an attack broadcast. It first syncs the attacker's HP, attack target, facing and
	/// position. It then either starts a basic attack state or applies skill hits to each listed
	/// target.
	/// </summary>
	public void ReceiveBroadcastAttackRepl(string strMessageType, object body)
	{
		if (InGameManager.instance.m_eStatus != InGameManager.eSTATUS.ePLAY || InGameManager.instance.m_eStatus == InGameManager.eSTATUS.eEND)
			return;

		funapi.network.fun_message.FunMessage message = body as funapi.network.fun_message.FunMessage;
		object tempObj = Fun.FunapiMessage.GetMessage(message, Fun.MessageType.BROADCAST_ATTACK_REPL);
		if (tempObj == null) return;
		blame_messages.BroadcastAttackRepl msg = tempObj as blame_messages.BroadcastAttackRepl;

		// The raid boss fury gauge changes only when the field is specified and is not -1.
		if (msg.remain_fury_gauge != -1 && msg.remain_fury_gaugeSpecified)
		{
			RaidManager.instance.m_fRaidBossFuryGage	= msg.remain_fury_gauge;
		}

		
		CharacterBase charbase = InGameManager.instance.FindCharacterBase(msg.object_id);
		if(charbase==null)
			return;



		// remain_hp overwrites the attacker's current HP, whatever value the client held.
		charbase.damageCalculationData.fCURRENT_HIT_POINT = msg.remain_hp;
		
		if(msg.targets.Count>0)
		{
			// The first listed target becomes the attack target. If the target list is empty or
			// the target is not left set, the attacker targets itself below.
			CharacterBase destbase = InGameManager.instance.FindCharacterBase(msg.targets[0].object_id);
			charbase.SetAttackTarget(destbase,false);
		}
		
		if(charbase.attackTarget == null)
			charbase.attackTarget=charbase;
		
		// new_pos is added to the position, so it serves as a facing direction. The local player
		// (charUniqID 0) keeps its own facing.
		if(charbase.charUniqID != 0)
			charbase.LookAtY(charbase.transform.position+new Vector3(msg.new_pos.x,msg.new_pos.y,msg.new_pos.z));
		
		Vector3 serverpos =  new Vector3(msg.pos.x,msg.pos.y,msg.pos.z);
		Vector3 currentpos = charbase.m_MyObj.transform.position;
		
		float sqrOffset = (serverpos-currentpos).sqrMagnitude;
		if(sqrOffset<0)
			sqrOffset = -sqrOffset;
		
		// Remote characters more than 2 units (squared 4) from the server position snap to it; the
		// local player is never moved here.
		if(charbase.charUniqID != 0 && sqrOffset > 4f)
			charbase.m_MyObj.transform.position = serverpos;
		
		// 0 번비트가 0이면 기본기, 1이면 연계기

		
		if ( (msg.special_attack_type & 0x1) == 0)
		{
			// Basic attacks start only on remote characters. NPCs and hero NPCs start them only
			// when not host, and PCs only when online.
			if(charbase.charUniqID != 0)
			{

				if(charbase.m_CharAi.m_eType == eAIType.eNPC || charbase.m_CharAi.m_eType == eAIType.eHERONPC)
				{
					if(!InGameManager.instance.m_bHostPlay)
						((NpcAI)(charbase.m_CharAi)).SetAttackReadyCompleteState(msg.skill_code);
				}
				
				// For online PCs, the bits above bit 0 select the combo tree. For example,
				// special_attack_type 6 has bit 0 clear, and 6 >> 1 gives tree 3.
				if(charbase.m_CharAi.m_eType == eAIType.ePC)
					if(charbase.m_CharAi.m_OnlineUser)
				{
					((AutoAI)charbase.m_CharAi).m_AtkComboTree = (eATTACKCOMBO_TREE)(byte)(msg.special_attack_type >> 1);
					((AutoAI)charbase.m_CharAi).SetAttackReadyCompleteState(msg.skill_code);
				}
			}
		}
		else	//기술
		{
			// Targets that cannot be found are skipped. Damage and status effect are stored on
			// m_HitSkillNetData before the link, chain and GetHitSkill steps read them.
			for(int h=0; h < msg.targets.Count; ++h)
			{
				CharacterBase destbase = InGameManager.instance.FindCharacterBase(msg.targets[h].object_id);
				if(destbase!=null)
				{
					destbase.m_HitSkillNetData.m_iDamage = msg.targets[h].damage;
					destbase.m_HitSkillNetData.m_statusEffect = msg.targets[h].status_effect;

					// normal_attack_type is the hit index into the link and chain code lists, and
					// a code of 0 means none for that hit. Link runs before chain on the same
					// buff_list.
					CAttackInfo pSkillInfo = charbase.GetAttackInfo((int)msg.skill_code);

					//연계속성기 발동(시전시바로)1

					if(msg.normal_attack_type < pSkillInfo.skillinfo.link_Skill_Code.Count && pSkillInfo.skillinfo.link_Skill_Code[(int)msg.normal_attack_type] > 0)
						LinkSkillProcess(msg.targets[h].buff_list,charbase,destbase,pSkillInfo.skillinfo,msg.normal_attack_type , new Vector3(msg.targets[h].current_pos.x,msg.targets[h].current_pos.y,msg.targets[h].current_pos.z),serverpos);

					
					if(msg.normal_attack_type < pSkillInfo.skillinfo.chain_Affect_Code.Count && pSkillInfo.skillinfo.chain_Affect_Code[(int)msg.normal_attack_type] > 0)
						ChainSkillProcess(msg.targets[h].buff_list,charbase,destbase,pSkillInfo.skillinfo,msg.normal_attack_type , new Vector3(msg.targets[h].current_pos.x,msg.targets[h].current_pos.y,msg.targets[h].current_pos.z),serverpos);
					
					// The target's HP is set from the server before GetHitSkill runs.
					destbase.damageCalculationData.fCURRENT_HIT_POINT = msg.targets[h].remain_hp;
					
					destbase.GetHitSkill(charbase,charbase.m_AttackInfos[(int)msg.skill_code].skillinfo,(int)msg.normal_attack_type,false);

					// A guard break first ends any front CC reaction and breaks the current NPC
					// action, then adds a guard-break reaction with m_bDontprevent set and an
					// extra value of 0.
					if(msg.targets[h].status_effect == blame_messages.StatusEffect.GUARDBREAK)
					{
						
						BuffData reactionBuff = null;
						reactionBuff = BuffController.CreateAttackReActionFactory(charbase, destbase.m_BuffController, eAffectCode.eGUARDBREAK, 0);

						
						if(reactionBuff != null)
						{
							BuffData_ReAction pSpecialBuff = destbase.m_BuffController.FindFrontReActionBuff();
							if (pSpecialBuff != null && (int)pSpecialBuff.m_iReActionType == (int)BuffData.eReActionType.CC) 
							{
								destbase.m_BuffController.BuffEnd(pSpecialBuff);
								NpcActionController ac = destbase.m_CharAi.GetAIController ();
								if(ac!=null)
								{
									ac.BreakCurAction(NpcAction.eNPpcActionType.eBEATTACKTED);
								}
							}
							
							reactionBuff.m_bDontprevent = true;
							destbase.AddExtraBuff((int)msg.skill_code, reactionBuff, 0.0f);
						}
						
					}
				}
			}
		}
	}

	/// <summary>
	/// If GetMessage yields null, no field is read; both switch arms leave the game state
	/// unchanged.
	/// </summary>
	public void ReceivePcMoveRepl(string strMessageType, object body)
	{
		funapi.network.fun_message.FunMessage message = body as funapi.network.fun_message.FunMessage;
		object tempObj = Fun.FunapiMessage.GetMessage(message, Fun.MessageType.PC_MOVE_REPL);
		if (tempObj == null) return;
		blame_messages.PcMoveRepl msg = tempObj as blame_messages.PcMoveRepl;
		
		switch(msg.@error_code)
		{
		case ErrorCode.ERR_OK:

			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Same shape as ReceivePcMoveRepl, for PC_ATTACK_REPL.
	/// </summary>
	public void ReceivePcAttackRepl(string strMessageType, object body)
	{
		funapi.network.fun_message.FunMessage message = body as funapi.network.fun_message.FunMessage;
		object tempObj = Fun.FunapiMessage.GetMessage(message, Fun.MessageType.PC_ATTACK_REPL);
		if (tempObj == null) return;
		blame_messages.PcAttackRepl msg = tempObj as blame_messages.PcAttackRepl;
		
		switch(msg.@error_code)
		{
		case ErrorCode.ERR_OK:
			break;
		default:
			break;
		}
	}

	
	public void ReceivePcActiveSkillRepl(string strMessageType, object body)
	{
		funapi.network.fun_message.FunMessage message = body as funapi.network.fun_message.FunMessage;
		object tempObj = Fun.FunapiMessage.GetMessage(message, Fun.MessageType.PC_ACTIVE_SKILL_REPL);
		if (tempObj == null) return;
		blame_messages.PcActiveSkillRepl msg = tempObj as blame_messages.PcActiveSkillRepl;
		
		switch(msg.@error_code)
		{
		case ErrorCode.ERR_OK:
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Applies an active-skill broadcast. When isdamage is false the caster starts the skill; when
	/// it is true the message carries the hit results for affected_targets.
	/// </summary>
	public void ReceiveBroadcastActiveSkillRepl(string strMessageType, object body)
	{
		if (InGameManager.instance.m_eStatus != InGameManager.eSTATUS.ePLAY )
			return;
		
		funapi.network.fun_message.FunMessage message = body as funapi.network.fun_message.FunMessage;
		object tempObj = Fun.FunapiMessage.GetMessage(message, Fun.MessageType.BROADCAST_ACTIVE_SKILL_REPL);
		if (tempObj == null) return;
		blame_messages.BroadcastActiveSkillRepl msg = tempObj as blame_messages.BroadcastActiveSkillRepl;
		
		// Same fury-gauge rule as the attack broadcast.
		if (msg.remain_fury_gauge != -1 && msg.remain_fury_gaugeSpecified)
		{
			RaidManager.instance.m_fRaidBossFuryGage	= msg.remain_fury_gauge;
		}

		CharacterBase charbase = InGameManager.instance.FindCharacterBase(msg.object_id);
		if(charbase==null)
			return;

		// area is the skill's target point, used as the push target for eAERO skills.
		Vector3 area = new Vector3 (msg.area.x,msg.area.y,msg.area.z);
		Vector3 serverpos =  new Vector3(msg.pos.x,msg.pos.y,msg.pos.z);
		Vector3 pos = charbase.m_MyObj.transform.position;

		CAttackInfo pSkillInfo = charbase.GetAttackInfo(msg.skill_code);

		charbase.damageCalculationData.fCURRENT_HIT_POINT = msg.remain_hp;

		// Target, facing and position sync are skipped for debuff skills and whenever the skill
		// info cannot be found.
		if(pSkillInfo!=null && pSkillInfo.skillinfo.buff_Type !=eBuffType.eDEBUFF)
		{
			if(msg.affected_targets.Count>0)
			{
				CharacterBase destbase = InGameManager.instance.FindCharacterBase(msg.affected_targets[0].object_id);
				charbase.SetAttackTarget(destbase,false);
			}

			if(charbase.attackTarget == null)
				charbase.attackTarget=charbase;

			if(charbase.charUniqID !=0)
				charbase.LookAtY(charbase.transform.position+new Vector3(msg.new_pos.x,msg.new_pos.y,msg.new_pos.z));

			float sqrOffset = (serverpos-pos).sqrMagnitude;
			if(sqrOffset<0)
				sqrOffset = -sqrOffset;

			if(charbase.charUniqID != 0 && sqrOffset > 4f)
				charbase.m_MyObj.transform.position = serverpos;
		}
		
		if (msg.isdamage == false)	//스킬 시전
		{
			// Casts start only on remote casters with a nonzero skill code. Host-side NPCs and
			// offline PCs return before any state changes.
			if(charbase.charUniqID!=0 && msg.skill_code!=0)
			{
				if(charbase.m_CharAi.m_eType == eAIType.eNPC || charbase.m_CharAi.m_eType == eAIType.eHERONPC)
				{
					if(InGameManager.instance.m_bHostPlay)
						return;
				}
				
				if(charbase.m_CharAi.m_eType == eAIType.ePC)
					if(!charbase.m_CharAi.m_OnlineUser)
				{
					return;
				}

				// As with moves, starting a skill ends a front CC reaction and breaks the current
				// NPC action.
				BuffData_ReAction pSpecialBuff = charbase.m_BuffController.FindFrontReActionBuff();
				if (pSpecialBuff != null && (byte)pSpecialBuff.m_iReActionType== (byte)BuffData.eReActionType.CC) 
				{
					charbase.m_BuffController.BuffEnd(pSpecialBuff);
					NpcActionController ac = charbase.m_CharAi.GetAIController ();
					if(ac!=null)
					{
						ac.BreakCurAction(NpcAction.eNPpcActionType.eBEATTACKTED);
					}
				}

				// For eAERO skills, area is stored as the push target before the skill state
				// starts.
				if(pSkillInfo!=null && pSkillInfo.skillinfo.action_Type == eSkillActionType.eAERO)
				{
					charbase.m_pushInfo.m_TargetPos = area;
				}


				if(charbase.m_CharAi.m_eType == eAIType.eNPC || charbase.m_CharAi.m_eType == eAIType.eHERONPC)
				{
					((NpcAI)(charbase.m_CharAi)).SetSkillState(msg.skill_code);
				}
				else if (charbase.m_CharAi.m_eType == eAIType.ePC)
				{
					if(pSkillInfo!=null)
					{
						// A PC whose skill has eRESURRECTION_N as its first affect code enters the
						// revival state. Otherwise, and also when the skill info is missing, it
						// enters the skill state.
						if(pSkillInfo.skillinfo.system_Affect_Code[0] == eAffectCode.eRESURRECTION_N)
						{
							((AutoAI)(charbase.m_CharAi)).SetRevivalState();
						}
						else
							((AutoAI)(charbase.m_CharAi)).SetSkillState(msg.skill_code);
					}
					else
					{
						((AutoAI)(charbase.m_CharAi)).SetSkillState(msg.skill_code);

					}
				}					
			}
		}
		else	//스킬 명중 처리
		{
			//스킬을 시전하고 명중처리가 됬다. 네트웍 처리 완료
			if(charbase.m_SkillNetReturnData.m_Waiting  && charbase.m_SkillNetReturnData.m_iSkillCode == msg.skill_code)
			{
				// A hit for the skill this character is waiting on ends the wait: m_bPacketReceive
				// is set and the pending target is cleared.
				charbase.m_SkillNetReturnData.m_Waiting = false;
				charbase.m_SkillNetReturnData.m_bPacketReceive = true;
				charbase.m_SkillNetReturnData.m_iSkillCode  = msg.skill_code;
				charbase.m_SkillNetReturnData.m_Target = null;
			}
			// Damage, status and HP are stored for every target that is found. Link, chain and
			// GetHitSkill run only when the skill info exists.
			for(int i=0;i < msg.affected_targets.Count;++i)
			{

				CharacterBase destbase = InGameManager.instance.FindCharacterBase(msg.affected_targets[i].object_id);
				if(destbase!=null)
				{

					destbase.m_HitSkillNetData.m_iDamage = msg.affected_targets[i].damage;
					destbase.m_HitSkillNetData.m_statusEffect = msg.affected_targets[i].status_effect;
					destbase.damageCalculationData.fCURRENT_HIT_POINT = msg.affected_targets[i].remain_hp;

					//연계기
					if(pSkillInfo!=null)
					{
						//연계속성기 발동(시전시바로)
						if(msg.normal_attack_type < pSkillInfo.skillinfo.link_Skill_Code.Count && pSkillInfo.skillinfo.link_Skill_Code[(int)msg.normal_attack_type] > 0)
						{
							LinkSkillProcess(msg.affected_targets[i].buff_list,charbase,destbase,pSkillInfo.skillinfo,msg.normal_attack_type , new Vector3(msg.affected_targets[i].current_pos.x,msg.affected_targets[i].current_pos.y,msg.affected_targets[i].current_pos.z),serverpos);
						}

						//체인
						if(msg.normal_attack_type < pSkillInfo.skillinfo.chain_Affect_Code.Count && pSkillInfo.skillinfo.chain_Affect_Code[(int)msg.normal_attack_type] > 0)
							ChainSkillProcess(msg.affected_targets[i].buff_list,charbase,destbase,pSkillInfo.skillinfo,msg.normal_attack_type , new Vector3(msg.affected_targets[i].current_pos.x,msg.affected_targets[i].current_pos.y,msg.affected_targets[i].current_pos.z),serverpos);

						destbase.GetHitSkill(charbase,charbase.m_AttackInfos[msg.skill_code].skillinfo,(int)msg.normal_attack_type,false);
					}

					if(msg.affected_targets[i].status_effect == blame_messages.StatusEffect.GUARDBREAK)
					{
						// A guard break overwrites extra_affected_code, so a dead target takes the
						// default reaction case below; the caster's pending target is also
						// cleared.
						msg.affected_targets[i].extra_affected_code = 100;
						charbase.m_SkillNetReturnData.m_Target = null;
					}

					// Extra reactions are only applied when the target's state is CHAR_STATE.DEATH.
					if(destbase.m_CharState == CHAR_STATE.DEATH)
					{
						if(msg.affected_targets[i].extra_affected_code !=0)
						{
							BuffData reactionBuff = null;
							// The code passes through byte before it becomes eAffectCode, so only
							// the low 8 bits count; for example, 300 becomes 44.
							switch((eAffectCode)(byte)msg.affected_targets[i].extra_affected_code)
							{
							case eAffectCode.ePUSHING:
								{
									// A push reaction is only built when the target is the local
									// player; for anyone else this target gets no extra reaction
									// and the loop moves on to the next target.
									if(destbase.charUniqID ==0)
									{
										reactionBuff = BuffController.CreateAttackReActionFactory(charbase, destbase.m_BuffController, eAffectCode.ePUSHING,0);
									}
									else
										continue;
								}
								break;
							case eAffectCode.eSCREW:
								reactionBuff = BuffController.CreateAttackReActionFactory(charbase, destbase.m_BuffController, eAffectCode.eSCREW ,0);
								break;
							default:
								reactionBuff = BuffController.CreateAttackReActionFactory(charbase, destbase.m_BuffController, (eAffectCode)(byte)msg.affected_targets[i].extra_affected_code,0);
								break;
							}

							// A reaction that gets built takes extra_affected_value as its affect
							// value, while extra_affected_value2 goes to AddExtraBuff.
							if(reactionBuff != null)
							{
								reactionBuff.m_AffectValue = msg.affected_targets[i].extra_affected_value;

								// Any front CC reaction is ended first, in the same way as in the
								// move and cast paths.
								BuffData_ReAction pSpecialBuff = destbase.m_BuffController.FindFrontReActionBuff();
								if (pSpecialBuff != null && (int)pSpecialBuff.m_iReActionType == (int)BuffData.eReActionType.CC) 
								{
									destbase.m_BuffController.BuffEnd(pSpecialBuff);
									NpcActionController ac = destbase.m_CharAi.GetAIController ();
									if(ac!=null)
									{
										ac.BreakCurAction(NpcAction.eNPpcActionType.eBEATTACKTED);
									}
								}

								reactionBuff.m_bDontprevent = true;
								destbase.AddExtraBuff(msg.skill_code, reactionBuff, msg.affected_targets[i].extra_affected_value2);
							}

						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Clears the raid selection in every game mode. In raid mode it also removes the rebirth
	/// popup, forces the boss HP to -1 whatever it held, and calls CheckDie with eDIE_NORMAL.
	/// </summary>
	public void ReceiveBroadcastEndMultiRepl(string strMessageType, object body)
	{
		funapi.network.fun_message.FunMessage message = body as funapi.network.fun_message.FunMessage;
		object tempObj = Fun.FunapiMessage.GetMessage(message, Fun.MessageType.BROADCAST_END_MULTI_REPL);
		if (tempObj == null) return;
		blame_messages.BroadcastEndMultiRepl msg = tempObj as blame_messages.BroadcastEndMultiRepl;
		
		RaidManager.instance.m_SelectedMode = RaidManager.SelectedMode.NONE;
		if (SceneManager.instance.GetCurGameMode () == SceneManager.eGAMEMODE.eMODE_RAID)
		{
			if (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.PopupRaidRebirth) != null)
				SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.PopupRaidRebirth);

			NpcManager.instance.NpcBoss.damageCalculationData.fCURRENT_HIT_POINT = -1;
			NpcManager.instance.NpcBoss.CheckDie (DIE_TYPE.eDIE_NORMAL);
		}
		else if (SceneManager.instance.GetCurGameMode () == SceneManager.eGAMEMODE.eMODE_PVP)
		{
		}

	}

	/// <summary>
	/// Closes a PvP match. It removes the countdown UI and kills the first player whose strName
	/// equals loser; later entries with the same name are untouched, and if nothing matches, no one
	/// dies. It then opens the end UI, builds win and lose info, and stops the local player's auto
	/// play.
	/// </summary>
	public void ReceiveBroadcastPVPResultRepl(string strMessageType, object body)
	{
		funapi.network.fun_message.FunMessage message = body as funapi.network.fun_message.FunMessage;
		object tempObj = Fun.FunapiMessage.GetMessage (message, Fun.MessageType.BROADCAST_PVP_RESULT_REPL);
		if (tempObj == null)
			return;

		SceneManager.instance.DeleteUIComponent (SceneManager.eCOMPONENT.PvpReadyCountDown);

		blame_messages.BroadCastPvpResultRepl msg = tempObj as blame_messages.BroadCastPvpResultRepl;

		int i;
		for (i = 0; i < PlayerManager.instance.m_PlayerInfo.Count; i++)
		{
			if (PlayerManager.instance.m_PlayerInfo [i].strName.Equals (msg.loser))
			{
				// HP 는 0 으로 표시될 수 있음
				if (PlayerManager.instance.m_PlayerInfo [i].playerCharBase != null)
				{
					PlayerManager.instance.m_PlayerInfo [i].playerCharBase.damageCalculationData.fCURRENT_HIT_POINT = -1;
					PlayerManager.instance.m_PlayerInfo [i].playerCharBase.CheckDie (DIE_TYPE.eDIE_NORMAL);
				}
				break;
			}
		}

		UI_PvpEnd pUiPvPEnd =  (UI_PvpEnd)SceneManager.instance.SetUIComponent (SceneManager.eCOMPONENT.PvpEnd);
		
		PlayerPvpInfo pWinPlayer = PlayerManager.instance.MakePvpInfo(msg.win_streak, msg.win_stack_point, msg.win_win_count, msg.win_lose_count );
		PlayerPvpInfo pLosePlayer = PlayerManager.instance.MakePvpInfo(msg.lose_streak, msg.lose_stack_point, msg.lose_win_count, msg.lose_lose_count );

		// Both the entry and its character are null-checked before the AI is cast to AutoAI and
		// reset to eNone.
		if(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX]!=null && PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].playerCharBase!=null)
		{
			((AutoAI)PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].playerCharBase.m_CharAi).StopAutoPlay();
			((AutoAI)PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].playerCharBase.m_CharAi).SetAutoPlayState(AutoAI.eAutoProcessState.eNone);
		}

	}

	/// <summary>
	/// The error code is passed to the ranking UI only when the menu is in the RANKING state and
	/// that UI exists; otherwise the result is dropped.
	/// </summary>
	public void ReceivePvpRankRewardRepl(string strMessageType, object body){
		funapi.network.fun_message.FunMessage message = body as funapi.network.fun_message.FunMessage;
		object tempObj = Fun.FunapiMessage.GetMessage (message, Fun.MessageType.PVP_RANK_REWARD_REPL);
		if (tempObj == null)
			return;
		
		blame_messages.PvpRankRewardRepl msg = tempObj as blame_messages.PvpRankRewardRepl;
		
		switch (msg.error_code) {
		case ErrorCode.ERR_OK:
			break;
			
		case ErrorCode.ERR_ALREADY_GET_REWARD:
			break;
		}
		
		if (UI_Menu.Instance.STATE == UI_Menu.eSTATE.RANKING)
		{
			
			if (UI_Menu.Instance.m_uiRanking != null )
				UI_Menu.Instance.m_uiRanking.SetRecvRewardResult(msg.error_code);
		}
	}

	/// <summary>
	/// Any non-OK result shows a one-button popup whose text is the error code's enum name, with
	/// the localized "ok" label as its button.
	/// </summary>
	public void ReceiveComposeJewelRepl(string strMessageType, object body)
	{
		funapi.network.fun_message.FunMessage message = body as funapi.network.fun_message.FunMessage;
		object tempObj = Fun.FunapiMessage.GetMessage(message, Fun.MessageType.COMPOSE_JEWEL_REPL);
		if (tempObj == null) return;
		blame_messages.ComposeJewelRepl msg = tempObj as blame_messages.ComposeJewelRepl;
		
		switch(msg.@error_code)
		{
		case ErrorCode.ERR_OK:
			break;
		default:
			PopupManager.instance.ShowPopupOneButton(
				msg.error_code.ToString(), CDataManager.m_LocalText["ok"],null,false
				);
			break;
		}
	}
}
