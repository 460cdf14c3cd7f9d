/*
 * Debug console commands. The constructor registers the object with the debug panel, subscribes to
 * console output and maps slash commands to handlers. Each handler returns a reply string, empty
 * when there is nothing to report. The handlers cover help, killing NPCs, asking the server for
 * cheat items, healing, and printing server, profiler and screen information. Each handler
 * receives the whole split line, so index 0 is the command name and arguments start at index 1.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CommandObject : DebugObject
{
    public class CommandObjectEvent 
    {
        public string m_strName = null;
        public CommandEvent m_Event = null;

        public CommandObjectEvent(string p_name, CommandEvent p_ev)
        {
            m_strName = p_name;
            m_Event = p_ev;
        }
    }

    public delegate string CommandEvent(string[] p_strOption);
    List<CommandObjectEvent> m_CommandList = null;

    public CommandObject(string p_Name) : base( p_Name )
    {
        DebugPanel.instance.AddPanel( this );
        ConsoleObject.ConSoleOutPutListener += new ConsoleObject.ConsoleListener( ConsoleListener );

        m_CommandList = new List<CommandObjectEvent>();

        m_CommandList.Add( new CommandObjectEvent( "?" , Help ) );
        m_CommandList.Add( new CommandObjectEvent( "allkill" , AllKill ) );
        m_CommandList.Add( new CommandObjectEvent( "additem" , AddItem) );
        m_CommandList.Add( new CommandObjectEvent( "heal" ,Heal) );
        m_CommandList.Add( new CommandObjectEvent( "serverinfo" , serverinfo ) );
        m_CommandList.Add( new CommandObjectEvent("profile", profile ) );
        m_CommandList.Add( new CommandObjectEvent("systeminfo", systeminfo));
    }

    public override void Init()
    {
        
    }

    public override void Update()
    {
        
    }

    string ConsoleListener(string line )
    {
        // Only lines longer than one character that begin with '/' count as commands. For example,
        // "/heal all 50" loses the slash and splits on single spaces into ["heal","all","50"], so
        // doubled spaces leave empty tokens. The name match is exact and case-sensitive, the first
        // registered match wins, and unknown commands or plain text return an empty string.
        if( null != line && line.Length > 1 && '/' == line[0])
        {
            string strLine = line.Substring( 1 );
            char[] seprator = new char[]{ ' ' };
            string[] option = strLine.Split( seprator );
            if( null != option)
            {
                for( int i=0; i<m_CommandList.Count; ++i)
                {
                    if( m_CommandList[i].m_strName.Equals( option[0] ) )
                    {
                        return m_CommandList[i].m_Event( option );
                    }
                }
            }
        }
        return string.Empty;
    }


    string Help(string[] p_strOption)
    {
        return "<color=#00FF00FF>/allkill : </color> Kill All Enemy NPC\n"
            +  "<color=#00FF00FF>/additem [item code] : </color> Create Item\n"
            +  "<color=#00FF00FF>/heal [player,all] [number] : </color> Heal Target [number] value\n"
            +  "<color=#00FF00FF>/serverinfo : </color> Show Server IP Address\n"
            +  "<color=#00FF00FF>/profile : </color> Show profile\n"
            +  "<color=#00FF00FF>/systeminfo : </color> Show systeminfo";
    }

    string serverinfo(string[] p_strOption)
    {
        return "<color=#00FF00FF>Server IP = </color>" + NetworkManager.instance.m_strServerIp;
    }

    string profile(string[] p_strOption)
    {
        return TimeProfiler.PrintProfile();
    }

    string systeminfo(string[] p_strOption)
    {
        // Lists every resolution the screen reports, one per line, then the current window size.
        Resolution[] allResolutions = Screen.resolutions; 
        string strMsg = "Resolutions\n";
        for (int i=0;i<allResolutions.Length;++i)
        {
            strMsg += string.Format("{0}x{1}\n", allResolutions[i].width, allResolutions[i].height); 
        }
        
        strMsg +=  "Now - " + Screen.width + "x" + Screen.height; 
        return strMsg;
    }

    string AllKill(string[] p_strOption)
    {
        // Only works in an in-game map. Spawned NPCs without AI and zone-wall objects are left
        // alone; the rest get zero hit points and a normal death check.
        if( SceneManager.instance.GetCurMapCreateType() == SceneManager.eMAP_CREATE_TYPE.IN_GAME)
        {
            List<CharacterBase> cbList = NpcManager.instance.GetNpcTargetsBySpwaned();
            for( int loop=0; loop<cbList.Count; ++loop)
            {
                if((null != cbList[loop].m_CharAi) && (cbList[loop].m_CharAi.GetNpcProp().Npc_Type != eNPC_TYPE.eZONEWALL_OBJ))
                {
                	cbList[loop].damageCalculationData.fCURRENT_HIT_POINT = 0;
                	cbList[loop].CheckDie(DIE_TYPE.eDIE_NORMAL);
                }
            }
        }
        return string.Empty;
    }

    string AddItem(string[] p_strOption)
    {
        if( p_strOption.Length > 1 && null != CDataManager.ItemDatas)
        {
            // Nothing is sent without an item code or before item data is loaded. int.Parse throws
            // FormatException on non-numeric text, and code 0 is ignored. The item comes from a
            // cheat request to the server, not from local creation.
            int itemId = int.Parse( p_strOption[1] );

            if (itemId != 0)
            {
                blame_messages.CheatItemReq req = new blame_messages.CheatItemReq();
                req.item_index = itemId;
                NetworkManager.instance.SendMessageToNetwork(req, (Fun.MessageType)blame_messages.MessageType.CheatItemReq);
            }
        }
        return string.Empty;
    }

    string Heal(string[] p_strOption)
    {
        if(p_strOption.Length > 2)
        {
            if( SceneManager.instance.GetCurMapCreateType() == SceneManager.eMAP_CREATE_TYPE.IN_GAME)
            {
                List<CharacterBase> cbList = new List<CharacterBase>();
                // "player" heals only the local character, while "all" heals the friendly targets
                // its AI finds. Any other word leaves the list empty and heals nothing.
                if( p_strOption[1].Equals("player"))
                {
                    CharacterBase player = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerObj.GetComponent<CharacterBase>();
                    if( null != player)
                    {
                        cbList.Add( player );
                    }
                }
                else if( p_strOption[1].Equals("all") )
                {
                    CharacterBase player = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerObj.GetComponent<CharacterBase>();
                    List<CharacterBase> listTargets = player.m_CharAi.FindTarget( eTargetState.eFRIENDLY , null , 0 );
                    if(null != listTargets && 0<listTargets.Count)
                    {
                        cbList.AddRange( listTargets);
                    }
                }
                
                
                for( int i=0;i<cbList.Count; ++i)
                {
                    DamageCalculationData DamageData = cbList[i].damageCalculationData;
                    // The amount is added and only the upper bound is clamped. For example, 80 of
                    // 100 HP healed by 50 gives 130, which is cut to 100. The heal UI still shows
                    // the requested 50.
                    DamageData.fCURRENT_HIT_POINT += int.Parse(p_strOption[2]);

                    if(DamageData.fCURRENT_HIT_POINT >= DamageData.fMAX_HIT_POINT)
                    {
                        DamageData.fCURRENT_HIT_POINT = DamageData.fMAX_HIT_POINT;
                    }
                    cbList[i].m_damageUI.ShowHealUI(  int.Parse(p_strOption[2]) );
                }
            }
        }
        return string.Empty;
    }
}
