/*
 * Gathers shared helpers used across the game: animation clip name lists, precomputed square-root
 * and sine tables, parsing of delimited data strings, and button and render-queue tweaks. It also
 * covers number and time formatting and random numbers from a RandomGenerator. The instance getter
 * runs Initialize, which fills the tables and the generator that GetSqrt and the Random methods
 * rely on. The three DisPlayTimer methods share m_PrevTime, so a repeated second leaves the label
 * alone.
 */
using UnityEngine;
using System.Collections.Generic;
using ObteVex;
using System;
using System.Linq;
using blame_messages;
using System.Text;

public class UtilManager : IxbeTra
{
    static UtilManager m_Instance;
    public static UtilManager instance {
        get {
            // As in other managers here, the cast catches a never-set reference, and Unity's ==
            // also treats a destroyed manager as null. Initialize runs on every new instance, so
            // the tables are ready before first use.
            if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null)) {
                if (MainManager.instance != null)
                    m_Instance = ObteVex.IxbeTra.CreateManager(typeof(UtilManager).Name).AddComponent<UtilManager>();
                else
                    m_Instance = new UtilManager();

                m_Instance.Initialize();
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// Initialize fills only the two basic clip lists. The attack, combo and skill arrays stay null
    /// until something assigns them.
    /// </summary>
    public string[]					m_clipName_basic;
    public string[]					m_clipName_npc_basic;
    public string[] 				m_clipName_attack;
    public string[] 				m_clipName_combo;
    public string[] 				m_clipName_skill;

    public float[]					m_SqrtTable;
    public float[]					m_SinTable;

    /// <summary>
    /// Last value written by any of the three DisPlayTimer methods, shared among them.
    /// </summary>
    int				m_PrevTime;

    public eTICKETPOINT_STATE		m_CurTpState;

    public RandomGenerator          m_RandomGenerator;


    public override void Initialize() {

        m_clipName_basic = new string[]
		{
			"Idle",
			"Run",
			"Damaged01",
			"Damaged02",
			"Die",
            "Die_Stand",
            "Airbone",
            "KnockBack",
            "KnockBack2nd",
            "KnockDown",
            "StandUp",
			"Stun",
			"Walk",
            "Idle_Stand",
            "N_WARP_IN",
            "N_WARP_OUT",
            "Spawn",
			"Victory01"
		};

        m_clipName_npc_basic = new string[]
        {
			"Idle",
			"Run",
			"Damaged01",
			"Die",
            "KnockBack",
            "KnockDown",
            "StandUp",
            "Stun"
        };

        m_SqrtTable = new float[401];
        for( int i = 0; i < m_SqrtTable.Length; ++i )
        {
            m_SqrtTable[i] = Mathf.Sqrt(i);
        }

        m_SinTable = new float[360];
        for( int i = 0; i < m_SinTable.Length; ++i )
        {
            // 0.0174532924 is pi/180, so entry i is the sine of i degrees: index 90 holds 1 and
            // index 30 holds about 0.5.
            m_SinTable[i] = Mathf.Sin(i * 0.0174532924F);
        }

        m_RandomGenerator = new RandomGenerator();
        m_RandomGenerator.Initialize();
    }

	public override void Process()
    {

	}

	public override void Destroy()
    {
		base.Destroy();
	}

	public string SplitString(string ch, string str)
    {
		string[] splitArr = SplitStringArr(ch, str);
		// Only the backtick yields text. "a`b`c" gives "b", the part after the first backtick. Any
		// other delimiter returns empty, and text with no backtick throws because there is no
		// second piece.
		if (ch.Equals("`")) // ` 로 문장 끝내기
        {
			return splitArr[1];
		}
        else
        {
			return string.Empty;
		}
	}

	public string[] GetDataValue(string data, string delimCh)
    {
		string results = SplitString("`", data);
		return SplitStringArr(delimCh, results);
	}

    public List<List<string>> GetDataValueArr(string data)
    {
        List<List<string>> dataValueArr = new List<List<string>>();
        string[] zoneValue = null;

        // Rows come from '|' and columns from ','. Data "x`1,2|3`" gives [[1,2],[3]].
        zoneValue = GetDataValue(data, "|");

        for (int i = 0; i < zoneValue.Length; ++i)
            dataValueArr.Add(zoneValue[i].Split(',').ToList<string>());

        return dataValueArr;
    }

    public string[] SplitStringArr(string ch, string str)
    {
		// Each character of ch is a separate delimiter, so ",|" splits on either one. Adjacent
		// delimiters produce empty entries.
		char[] delimCh = ch.ToCharArray();
		return str.Split(delimCh);
	 }

	public int[] SplitIntArr(string ch,string str)
    {
		string[] a = SplitStringArr(ch,str);
		int[] answer = new int[a.Length];
		for (int i = 0; i < a.Length; i++)
        {
			// int.Parse throws on an empty or non-numeric piece, so a trailing delimiter fails the
			// whole call.
			answer[i] = int.Parse(a[i]);
		}
		return answer;
	}

    public float[] SplitFloatArr(string ch, string str)
    {
        string[] a = SplitStringArr(ch, str);
        float[] answer = new float[a.Length];
        for (int i = 0; i < a.Length; i++) {
            // float.Parse uses the current culture, so the decimal separator it expects depends on
            // device settings.
            answer[i] = float.Parse(a[i]);
        }
        return answer;
    }

	public List<int> SplitIntList(string ch, string str)
    {
		// The first argument is passed as the data text and the second as the delimiter set. So
		// here ch holds the backtick-wrapped data and str holds the delimiters.
		string[] a = GetDataValue(ch, str);
		List<int> answer = new List<int>();
		answer.Clear();
		for (int i = 0; i < a.Length; i++)
		{
			answer.Add(int.Parse(a[i]));
		}
		return answer;
	}

	public string ReplaceStr(string str, string originChar, string replaceChar)
    {
        string s = str;
        if (str.Contains(originChar))
        {
            s = str.Replace(originChar, replaceChar);
        }
        return s;
	}

	public void ButtonImageChange(GameObject p_gobj, string p_strName)
    {
		UIButton uiButton = p_gobj.GetComponent<UIButton>();
		ButtonImageChange(uiButton, p_strName);
	}

	/// <summary>
	/// Sets the normal, hover and pressed sprites; the disabled sprite is left as it was.
	/// </summary>
	public void ButtonImageChange(UIButton p_button, string p_strName)
    {

		p_button.normalSprite	= p_strName;
		p_button.hoverSprite	= p_strName;
		p_button.pressedSprite	= p_strName;
	}

	public void ButtonImageAllColorChange(UIButton p_button, Color p_color)
    {

		p_button.defaultColor	= p_color;
		p_button.hover			= p_color;
		p_button.pressed		= p_color;
		p_button.disabledColor	= p_color;
	}	

	public Transform GetFindChildTransform(Transform p_tfParent, string p_strName)
	{
		Transform returnTransform = null;
		int iChildCount = p_tfParent.transform.childCount;
		Transform child = null;

		// Searches depth first: the node's own name, then each child before that child's subtree.
		// It returns the first match in that order, or null when nothing matches.
		if( p_tfParent.name == p_strName )
		{
			returnTransform = p_tfParent;
		}
		else
		{
			for( int i = 0; i < iChildCount; ++i )
			{
				// Stops the loop once a search of an earlier subtree has found a match.
				if( returnTransform != null ) break;
				
				child = p_tfParent.transform.GetChild(i);
				if( child.name == p_strName ) 
				{
					returnTransform = child;
					break;
				}

				if( child.transform.childCount > 0 )
				{
					returnTransform = GetFindChildTransform(child, p_strName);
				}
			}
		}

		return returnTransform;
	}

    public float GetSqrt(int p_iValue)
    {
        // Values of 401 and up are computed directly. Negative values fall outside the table's
        // range.
        if( p_iValue >= m_SqrtTable.Length )
        {
            return Mathf.Sqrt(p_iValue); 
        }
        else
        {
            return m_SqrtTable[p_iValue];
        }
    }

    public float CalcPow( float x, float n )
    {
        return Mathf.Pow(x, n);
    }

    public string GetSoulStoneSocketType(int p_nItemSubKindType)
    {
        switch (p_nItemSubKindType) {

            // Maps the five sub-kind codes 110 to 114 to slot icon sprite names. Any other code
            // gives an empty string.
            case 110:
                return "skill_ico_soulslot_1";
            case 111:
                return "skill_ico_soulslot_2";
            case 112:
                return "skill_ico_soulslot_3";
            case 113:
                return "skill_ico_soulslot_4";
            case 114:
                return "skill_ico_soulslot_5";
            default:
                return string.Empty;
        }
    }

    // 이펙트 렌더큐 제외를 위해 사용( skill_es_lv5-1 )
    public void SetEffectRenderQueue(GameObject gobjEffect, int nValue)
    {
        ParticleSystem[] particles = gobjEffect.GetComponentsInChildren<ParticleSystem>();
        // The root object must have a Renderer. Reading .material gives each renderer its own
        // material instance, so the queue change does not reach other objects sharing that
        // material.
        gobjEffect.GetComponent<Renderer>().material.renderQueue = nValue;
        for (int i = 0; i < particles.Length; ++i)
        {
            particles[i].GetComponent<Renderer>().material.renderQueue = nValue;
        }
    }

    public string GetGoodsString(double p_dbValue)
    {
        string strValue = p_dbValue.ToString();
        // Groups digits in threes from the right. For 1234567 it peels off ",567" and then ",234"
        // and leaves "1", giving "1,234,567"; 123456 gives "123,456". Text shorter than three
        // characters goes through the int cast instead.
        int nCommaCount = strValue.Length / 3;
        List<string> CommaList = new List<string>();
        StringBuilder valueBuilder = new StringBuilder();

        if (nCommaCount > 0) {
            for (int i = 0; i < nCommaCount; ++i) {
                if (strValue.Length > 3) {
                    CommaList.Insert(0, "," + strValue.Substring(strValue.Length - 3, 3));
                    strValue = strValue.Remove(strValue.Length - 3, 3);
                }
                else {
                    // When exactly three characters remain they form the leading group, without a
                    // comma.
                    CommaList.Insert(0, strValue);
                    strValue = string.Empty;
                }
            }

            if (strValue.Length > 0)
                CommaList.Insert(0, strValue);
        } else {
            CommaList.Insert(0, ((int)p_dbValue).ToString());
        }

        for (int i = 0, iCount = CommaList.Count; i < iCount; ++i) {
            valueBuilder.Append(CommaList[i]);
        }
        return valueBuilder.ToString();
    }

	public void SetTicketPointUI(eTICKETPOINT_STATE state)
	{
		UI_TopInfo uiTopInfo = (UI_TopInfo)SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.TopInfo );
		if( uiTopInfo != null )
		{
			// The state is stored only when the top info UI exists; otherwise m_CurTpState keeps
			// its old value.
			m_CurTpState = state;
			uiTopInfo.SetTicketPointState(state);
		}
    }

    // RenderQueue 변경을 위해 사용
    public void RenderQueue(GameObject p_gobj, int p_nValue) {
        // GetComponentsInChildren includes the root object, so the root's own renderers are set as
        // well.
        MeshRenderer[] goMeshArr        = p_gobj.GetComponentsInChildren<MeshRenderer>();
        SkinnedMeshRenderer[] goSkinArr = p_gobj.GetComponentsInChildren<SkinnedMeshRenderer>();

        for (int i = 0; i < goMeshArr.Length; ++i) {
            goMeshArr[i].material.renderQueue = p_nValue;
        }

        for (int i = 0; i < goSkinArr.Length; ++i) {
            goSkinArr[i].material.renderQueue = p_nValue;
        }
    }

    public float m_ExitTimer = 0f;

    public bool CheckExitTimer(bool start) {
        if( start ) {
            // Counts down only while start is true, so the caller sets m_ExitTimer first. With 2,
            // the result turns true after about two seconds of frames and stays true.
            m_ExitTimer -= Time.deltaTime;
            if( m_ExitTimer <= 0f ) {
                return true;
            }
        }
        return false;
    }

    // 시간 계산을 위해 사용 ( NightDungenManager.cs )
    public string GetTimer( double p_dTime )
    {
        TimeSpan time = TimeSpan.FromSeconds(p_dTime);

        StringBuilder sbBuilder = new StringBuilder();
        // TimeSpan.Hours wraps at 24, so 90000 seconds prints "01:00:00".
        sbBuilder.AppendFormat("{0}:{1}:{2}", time.Hours.ToString("00"), time.Minutes.ToString("00"), time.Seconds.ToString("00"));

        return sbBuilder.ToString();
    }

    // 시간 계산을 위해 사용 ( Ui_ExpeditionPopup.cs ) 
    public TimeSpan GetDiffTime( long lSendedTime )
    {
        DateTime SendTime = instance.GetDateTime( lSendedTime );
        // Positive when the stamp lies after the current local time, which CheckNewGameFriend
        // relies on.
        return SendTime - DateTime.Now;
    }

	public Color GetColor(int p_r, int p_g, int p_b)
	{
		// Converts channels from 0–255 to 0–1, so 255, 128, 0 gives about (1, 0.5, 0) with alpha
		// 1.
		return new Color( p_r/255.0f, p_g/255.0f, p_b/255.0f );
	}

    // 시간 계산을 위해 사용 ( Tp_SystemManager.cs )
    public DateTime GetNextDate( DateTime p_dtStartDate, int p_nNextDay )
    {
        DateTime dtCurrentDate = DateTime.Now;

        // Steps forward by p_nNextDay days until the date is after now. A start 10 days ago with a
        // step of 7 returns the start plus 14 days. The step must be positive whenever the start
        // lies in the past.
        if( ( p_dtStartDate - dtCurrentDate ).TotalSeconds > 0 ) {
            return p_dtStartDate;
        }

        return GetNextDate( p_dtStartDate.AddDays( p_nNextDay ), p_nNextDay );
    }

    public bool CheckResetTicketTime( long _lLastTime )
    {
        DateTime curDate = DateTime.Now;
        // Server timestamps count local wall-clock seconds (DsLocalMachine.CurrentTime), so the
        // UTC-tagged result already holds the local date and the day compare needs no shift.
        DateTime lastDate = FromUnixTime( _lLastTime );

        bool resetWeekTicket = false;
        {
            // Returns true once the calendar date has moved on. Last at 23:50 and now at 00:10 the
            // next day is under a full day, so diffday is 0, but the day numbers differ and the
            // result is true.
            if (curDate.Day == lastDate.Day 
             && curDate.Month == lastDate.Month 
             && curDate.Year == lastDate.Year)
            {
                resetWeekTicket = false;
            }
            else
            {
                TimeSpan DiffTime = curDate - lastDate;
                int diffday = DiffTime.Days;
                if (diffday >= 1)
                {
                    resetWeekTicket = true;
                }
                else if (curDate.Day != lastDate.Day)
                {
                    resetWeekTicket = true;
                }
            }
        }
        return resetWeekTicket;
    }

    public int Random( int p_iMin, int p_iMax )
    {
        return m_RandomGenerator.Random(p_iMin, p_iMax);
    }

    public float Random( float p_fMin, float p_fMax )
    {
        // Scaling by 1000 lets the integer generator give steps of 0.001. A range of 0.5 to 1.5
        // becomes Random(500, 1500) divided by 1000, and digits past the third decimal are cut
        // off.
        return m_RandomGenerator.Random((int)(p_fMin * 1000), (int)(p_fMax * 1000)) / 1000f;
    }

    public bool RandomPercent( int p_iPercent )
    {
        return m_RandomGenerator.RandomPercent(p_iPercent) > 0 ? true : false;
    }

    // 시간 계산을 위해 사용 ( NetworkManager.cs )
    public DateTime FromUnixTime( long lUnixTime )
    {
        DateTime start = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );
        return start.AddSeconds( lUnixTime );
    } 

	// lData = server에서 받은 시간 (timestamp)
	// 서버에서 받은 타임스탬프 값과 로컬타임과의 시간차를 계산
	// 서버에 치유까지 남았다는 시간을 요청했고, 로컬에서 3초뒤에 요청했다고 할때,
	// 서버가 응답한 시간에는 3초가 차감된 시간이 오기 때문에 이를 해결하기 위해 
	// 쿨타임에 딜레이 값을 더해서 얼마가 지났다는 걸 보정해준다.

	// 로컬타임 + 로컬타임과 타임스탬프의 갭을 더해준다.
	public DateTime GetDateTime( long lData )
	{
        // Server timestamps count local wall-clock seconds (DsLocalMachine.CurrentTime), so the
        // timestamp is read as local time with no zone shift.
        return new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(lData);
	}

    public int GetCurrentTime()
    {
        DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // Seconds since the epoch counted from UtcNow, cut to an int.
        return (int)(DateTime.UtcNow - time).TotalSeconds;
    }

	public void DisPlayTimer( int curTime, ref UILabel lbTimeTxt)
    {
        // A call with the same value as the last one shown leaves the label untouched. Negative
        // values are ignored and not recorded.
        if (m_PrevTime == curTime) {
            return;
        }

        TimeSpan SpanTime = TimeSpan.FromSeconds( curTime );

		if( curTime >= 0 ){
			// Writes two-digit minutes and seconds from their tens and units, so 125 seconds shows
			// "02 : 05". Minutes past 59 wrap because TimeSpan.Minutes does.
			lbTimeTxt.text = (SpanTime.Minutes/10).ToString() + SpanTime.Minutes%10 + " : " + SpanTime.Seconds/10 + SpanTime.Seconds%10;
            m_PrevTime = curTime;
		}
	}

	public void DisPlayTimerWithHour( int curTime, ref UILabel lbTimeTxt)
    {
        if (m_PrevTime == curTime) {
            return;
        }

		TimeSpan SpanTime =  TimeSpan.FromSeconds(  curTime );

		if( curTime >= 0 ){
			// A day or more shows only the day count. Otherwise it shows hours, minutes and
			// seconds, so 3725 seconds shows "01 : 02 : 05".
			if( SpanTime.Days > 0 ) {
				lbTimeTxt.text = string.Format("{0}일", SpanTime.Days);
			}
			else {
				lbTimeTxt.text = (SpanTime.Hours/10).ToString() + SpanTime.Hours%10 + " : " + SpanTime.Minutes/10 + SpanTime.Minutes%10 + " : " + SpanTime.Seconds/10 + SpanTime.Seconds%10;
			}
			m_PrevTime = curTime;
		}
	}

	public void DisPlayTimerJustSecond( int curTime, ref UILabel lbTimeTxt)
	{
		if (m_PrevTime == curTime) {
			return;
		}

		TimeSpan SpanTime =  TimeSpan.FromSeconds(  curTime );

		if( curTime >= 0 ){
			// Shows only the seconds component, 0 to 59, so 75 seconds shows "15".
			lbTimeTxt.text = SpanTime.Seconds.ToString();
			m_PrevTime = curTime;
		}
	}

	public bool CheckNewGameFriend(){

        if (UserManager.instance.m_CurPlayingCharInfo.friends == null) {
            return false;
        }

        for (int i = 0; i < UserManager.instance.m_CurPlayingCharInfo.friends.Count; ++i) {
            // A friend counts when its giftdate lies in the future according to GetDiffTime. A
            // null friend list gives false.
            if (instance.GetDiffTime(UserManager.instance.m_CurPlayingCharInfo.friends[i].giftdate).TotalHours > 0) {
                return true;
            }
        }

		return false;
	}

    public void ResetShader( GameObject goTarget )
	{
	}

	public void ResetSkyBox()
	{
	}

    public int ABS( int value ) {
        int iValue = value;
        // int.MinValue has no positive counterpart, so the negation wraps in unchecked arithmetic
        // and the result stays negative.
        if( iValue < 0 )
            iValue *= -1;

        return iValue;
    }
}
