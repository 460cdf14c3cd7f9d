/*
 * Accumulates wall-clock durations for each string id. Begin creates a ProfilerRecording on first
 * use and starts it, and End stops it and adds the elapsed realtimeSinceStartup interval.
 * PrintProfile formats every total, then resets and removes all recordings. The dictionary is
 * static, so all callers share one set of timers.
 */
using UnityEngine;
using System.Collections.Generic;

#region class ProfilerRecording
// 시간을 측정하기 위한 클래스
class ProfilerRecording
{
	int count = 0;
	float startTime = 0.0f;
	float accumulatedTime = 0.0f;
	bool started = false;
	public string id;

	public ProfilerRecording(string id)
	{
		this.id = id;
	}
	
	/// <summary>
	/// Calling Start twice without Stop restarts the interval, so time before the second call is
	/// lost while count still increases.
	/// </summary>
	public void Start()
	{
		if (started)
		{
			BalanceError();
		}
		
		count++;
		started = true;
		startTime = Time.realtimeSinceStartup;
	}
	
	public void Stop()
	{
		float time = Time.realtimeSinceStartup;
		if (!started)
		{
			BalanceError();
		}
		
		started = false;
		float elapsedTime = time - startTime;
		accumulatedTime += elapsedTime;
	}

	// 시간 정보를 리셋시킨다.
	public void Reset()
	{
		accumulatedTime = 0;
		count = 0;
		started = false;
	}

	private void BalanceError()
	{
	}

	public float Seconds
	{
		get { return accumulatedTime; }
	}

	public int Count
	{
		get { return count; }
	}
}
#endregion

public class TimeProfiler : ObteVex.KSMono 
{
	static float startTime = 0;
	static Dictionary<string,ProfilerRecording> recordings = new Dictionary<string,ProfilerRecording>();

	void Awake()
	{
		// 시작한 시간을 알아낸다.
		startTime = Time.time;
	}

	/// <summary>
	/// 시간을 측정할 부분의 처음부터 호출. End는 맨 마지막에 호출
	/// </summary>
	/// <param name="id">Identifier.</param>
	public static void Begin(string id)
	{
		if (!recordings.ContainsKey(id))
		{
			recordings[id] = new ProfilerRecording(id);
		}
		
		recordings[id].Start();
	}
	
	/// <summary>
	/// 시간을 측정할 부분의 마지막에 호출됨.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public static void End(string id)
	{
		// Calling End for an id never passed to Begin, or after PrintProfile cleared the
		// dictionary, throws KeyNotFoundException.
		recordings[id].Stop();
	}

	/// <summary>
	/// 각 시간을 표시하는 함수
	/// </summary>
	/// <returns>The profile.</returns>
	public static string PrintProfile()
	{
		int PADDING = 10;

		string result = string.Empty;
		
		foreach (KeyValuePair<string, ProfilerRecording> pair in recordings)
		{
			ProfilerRecording recording = pair.Value;
			
			float sec = recording.Seconds;
			result += pair.Key + " : ";
			result += (sec.ToString("0.000000") + " Sec ").PadRight(PADDING);
			// id equals pair.Key, because Begin constructs each recording with its own key.
			result += recording.id;
			result += "\n";

			recording.Reset();
		}

		recordings.Clear();
		startTime = Time.time;

		return result;
	}

	override protected void Destroy()
	{
		SafeClear( recordings );

	}
}
