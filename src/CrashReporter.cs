/*
 * Keeps one MonoBehaviour across scenes that records Unity log messages in a short newest-first
 * list and, on exceptions, posts a crash-report form. The form holds a scaled screenshot, device,
 * account, character and network details, plus that list. Awake picks the report endpoint and
 * removes duplicates. OnEnable and OnDisable attach the log callback only for the surviving
 * instance. HandleLog limits sending through reportsSent, which two named coroutines reset after a
 * delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CrashReporter : MonoBehaviour
{

	public static CrashReporter instance;
	public bool IncludeDebugLogCalls = true;
	public bool IncludeDebugLogWarningCalls = true;
	public bool IncludeDebugLogErrorCalls = true;
	/// <summary>
	/// The upper bound on OutputList entries; older entries are trimmed after each insert.
	/// </summary>
	public int AmountOfLogCallsToDisplay = 10;
	
	/// <summary>
	/// Fewer exceptions than this within the cooldown are sent. Reaching it starts the longer
	/// timeout instead.
	/// </summary>
	private int reportAmountThreshold = 3;
	private float reportTimeThreshold = 5.0f;
	private float timeout = 30.0f;
	
	public List<string> OutputList = new List<string>();
	private int reportsSent;
	
	private Rect promptRect = new Rect (Screen.width / 2 - 100, Screen.height / 2, 200, 200);

	string ReportURL = string.Empty;
	public string m_strId = string.Empty;

	bool m_bSend = false;

	void Awake ()
	{		
		// Chooses between two endpoints depending on whether the game server address contains a
		// private-network prefix.
		if(NetworkManager.instance.m_strServerIp.Contains("192.168.1") == false)
		{
			ReportURL = "http://203.0.113.10/crashreport/crashreport.php";
		}
		else
		{
			ReportURL = "http://192.168.1.99/crashreport/crashreport.php";
		}

		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			Destroy (gameObject);
		}				
	}
	
	public void OnEnable ()
	{
		if (instance == this) {
			Application.RegisterLogCallback (HandleLog);
		}
	}
	
	void OnDisable ()
	{
		if (instance == this) {
			Application.RegisterLogCallback (null);
		}
	}
	
	void HandleLog (string logString, string stackTrace, LogType logType)
	{
		// Only Log, Warning and Error can be filtered out. Exception and Assert messages are
		// always recorded.
		if (logType == LogType.Log && !IncludeDebugLogCalls ||
			logType == LogType.Warning && !IncludeDebugLogWarningCalls ||
			logType == LogType.Error && !IncludeDebugLogErrorCalls) {
			return;
		}
		
		// Inserting at index 0 keeps the newest entry first, so trimming from
		// AmountOfLogCallsToDisplay onward drops the oldest. With 10 kept and an 11th added, only
		// index 10 is removed.
		OutputList.Insert (0, "---------------------------------------------------\n" + logType + " at " + Time.realtimeSinceStartup + " seconds\n" + logString + "\n" + stackTrace);

		if (OutputList.Count > AmountOfLogCallsToDisplay) {
			OutputList.RemoveRange (AmountOfLogCallsToDisplay, OutputList.Count - AmountOfLogCallsToDisplay);
		}

		// With the threshold at 3, the first and second exceptions (reportsSent 1 and 2) each send
		// and restart the 5 s cooldown. The third stops the cooldown and starts the 30 s timeout
		// without sending. The string-based StopCoroutine calls match only because these
		// coroutines are started by name.
		if (logType == LogType.Exception) {
			reportsSent++;
			if (reportsSent < reportAmountThreshold) {
				StopCoroutine ("StartReportCooldown");
				StartCoroutine ("StartReportCooldown");
				StartCoroutine (SendDebugToServer ());
			} else {
				StopCoroutine ("StartReportCooldown");
				StopCoroutine ("StartReportTimeout");
				StartCoroutine ("StartReportTimeout");
				
			}
			
			if (!Application.isEditor) {
				WeCrashed ();
			}
		}
	}
	
	private void WeCrashed ()
	{
		
	}

	IEnumerator StartReportCooldown ()
	{
		yield return new WaitForSeconds (reportTimeThreshold);
		reportsSent = 0;
	}
	
	IEnumerator StartReportTimeout ()
	{
		yield return new WaitForSeconds (timeout);
		reportsSent = 0;
	}
	
	IEnumerator SendDebugToServer ()
	{	
		// m_bSend is set here and not cleared anywhere in this class, so a form is built and
		// posted by the first call only.
		if (!m_bSend) {
			m_bSend = true;
			WWWForm form = new WWWForm ();
			form.AddField ("image", GetScreenShot ());
			form.AddField ("version", "Version : 0.0.1");
			form.AddField ("devicemodel", "Device Model : " + SystemInfo.deviceModel);
			form.AddField ("id", "ID : " + m_strId);
			form.AddField ("charactername", "Character Name : " + GetCharacterName() );
			form.AddField ("network", "Network : " + GetNetwork());
			form.AddField ("debug", GetError ());

			WWW w = new WWW (ReportURL, form);		
			yield return w;
		}

	}

	string GetError ()
	{
		string strError = string.Empty;
		for (int i = 0;i<OutputList.Count; ++i) {
			strError +=OutputList[i];
		}

		return strError;
	}

	/// <summary>
	/// ReadPixels copies from the active render target, so the capture shows what is on screen at
	/// that moment. It is then halved in each dimension (for example 1920x1080 becomes 960x540) and
	/// returned as Base64 PNG text.
	/// </summary>
	string GetScreenShot ()
	{		
		Texture2D screenShot = new Texture2D (Screen.width, Screen.height);
		screenShot.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0);
		screenShot.Apply ();
		screenShot = ScaleTexture (screenShot, Screen.width / 2, Screen.height / 2);
		return System.Convert.ToBase64String (screenShot.EncodeToPNG ());
	}

	/// <summary>
	/// Fills mip level 0 of the result in row-major order. Column px % targetWidth and row px /
	/// targetWidth (integer division) are scaled to 0–1 coordinates for bilinear sampling. For
	/// width 960, px 1925 gives column 5 and row 2, sampled at (5/960, 2/height).
	/// </summary>
	Texture2D ScaleTexture (Texture2D source, int targetWidth, int targetHeight)
	{
		Texture2D result = new Texture2D (targetWidth, targetHeight, source.format, true);
		Color[] rpixels = result.GetPixels (0);
		
		float incX = ((1.0f / targetWidth));
		float incY = ((1.0f / targetHeight));
		for (int px = 0; px < rpixels.Length; px++) {
			rpixels [px] = source.GetPixelBilinear (incX * ((float)px % targetWidth), incY * Mathf.Floor (px / targetWidth));
		}
		
		result.SetPixels (rpixels, 0);
		result.Apply ();
		return result;
	}

	/// <summary>
	/// Anything other than carrier data or local network, including no connection, reports "?".
	/// </summary>
	string GetNetwork()
	{
		if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
		{
			return "3G or LTE";
		}
		else if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			return "wifi";
		}
		else
		{
			return "?";
		}
	}

	/// <summary>
	/// Returns an empty string unless PlayerManager, its player list and the local player's entry
	/// all exist.
	/// </summary>
	string GetCharacterName()
	{
		string strCharacterName = string.Empty;
		
		if(PlayerManager.instance != null)
		{
			if(PlayerManager.instance.m_PlayerInfo!=null)
			{
				if(PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX] != null)
				{
					strCharacterName = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].strName;
				}
			}
		}

		return strCharacterName;
	}
}
