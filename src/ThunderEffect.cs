using UnityEngine;
using System.Collections;

/// <summary>
/// Plays a random light animation clip at random intervals to flash the scene, and tints the
/// ambient sky colour by this object's position.
/// </summary>
public class ThunderEffect : ObteVex.KSMono
{
	/// <summary>
	/// Size of the pre-rolled random tables; flashes cycle through them, so the pattern repeats
	/// every 20 flashes.
	/// </summary>
	private const int THUNDERCOUNT = 20;
	public Animation m_Animation;

	[Range(1.0f, 30.0f)]
	public float m_Frequency;
	[Range(1, 3)]
	public int m_Strength;

	// 광원들을 고를 때 사용할 랜덤테이블
	private float[] m_fRandomFrequency;
	// 광원을 지정할 때 사용할 랜덤테이블
	private int[] m_iRandomLightType;
	// 번개이펙트 카운트
	private int m_iThunderCount;
	// 광원의 활성화 여부
	private bool m_bLightOn;
	// 애니메이션 클립네임
	private string[] m_strAnimationClipName;
	// Ambient의 기본값
	private Color m_BaseAmbient;


	void Start()
	{
		// frequency에 범위내의 난수를 채운다.
		m_fRandomFrequency = new float[THUNDERCOUNT];
		
		for( int i = 0; i < THUNDERCOUNT; ++i )
		{
			// Each delay lies between m_Frequency and 1.5 times it, e.g. 10 gives waits of 10 to
			// 15 seconds.
			m_fRandomFrequency[i] = Random.Range( m_Frequency, m_Frequency * 1.5f );
		}
		
		// 번개의 strength가 지정된 광원을 벗어나지 않도록.
		if(m_Animation.GetClipCount() < m_Strength)
		{
			// Clamps so the random clip index below never exceeds the number of clips; with no
			// clips m_Strength becomes 0 and every index is 0.
			m_Strength = m_Animation.GetClipCount();
		}
		
		// 세기에 범위내의 난수를 채운다.
		m_iRandomLightType = new int[THUNDERCOUNT];
		
		for( int i = 0; i < THUNDERCOUNT; ++i )
		{
			// Integer Random.Range excludes the upper bound, so with strength 3 the indices are 0,
			// 1 or 2.
			m_iRandomLightType[i] = Random.Range( 0, m_Strength );
		}

		// 애니메이션 클립의 이름을 저장해둔다.
		m_strAnimationClipName = new string[m_Animation.GetClipCount()];
		int tStringIndex = 0;
		foreach (AnimationState state in m_Animation)
		{
			m_strAnimationClipName[tStringIndex++] = state.name;
		}

		// Ambient의 기본값 지정.
		m_BaseAmbient = RenderSettings.ambientSkyColor;
		// Alpha is zeroed so adding the current ambient alpha in Update keeps that alpha instead
		// of doubling it.
		m_BaseAmbient.a = 0;
	}

	void Update()
	{
		// 다른 번개가 실행되고 있지 않을 때
		if( !m_bLightOn )
		{
			// Set before starting the coroutine so the next frame does not start a second one
			// while this one waits.
			m_bLightOn = true;
			StartCoroutine("ThunderFlash");
		}
		
		// 캐릭터의 위치에따라 번개의 밝기가 변화하도록 조정.
		if(m_bLightOn)
		{
			// 캐릭터의 위치와 AnimationLight의 위치는 지정된값이 똑같다.
			RenderSettings.ambientSkyColor = m_BaseAmbient + new Color(transform.position.x, transform.position.y, transform.position.z, RenderSettings.ambientSkyColor.a);
		}
	}

	void OnDestroy()
	{
		StopAllCoroutines();
	}
	
	IEnumerator ThunderFlash()
	{
		// Reads the delay for the current slot before the counter advances after playing.
		yield return new WaitForSeconds(m_fRandomFrequency[m_iThunderCount]);
		
		// 번개 애니메이션이 재생중에는 다른 번개가 실행되지 않아야 한다.
		while( m_Animation.isPlaying )
		{
			// Polling once a second means a new flash can start up to a second after the previous
			// clip ends.
			yield return new WaitForSeconds(1.0f);
		}
		
		// 광원 플레이
		m_Animation.Play( m_strAnimationClipName[ m_iRandomLightType[ m_iThunderCount ]] );
		
		m_iThunderCount++;
		
		// 번개 이펙트의 개수가 배열 개수를 초과하지 않도록.
		if( m_iThunderCount >= THUNDERCOUNT )
		{
			// Wraps the index so both random tables are reused from the start.
			m_iThunderCount = 0;
		}
		
		// Clearing the flag lets Update schedule the next flash on the following frame.
		m_bLightOn = false;
	}
	
	override protected void Destroy()
	{
		SafeRelease( m_Animation );
	}
}
