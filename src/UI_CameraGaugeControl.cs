/*
 * Drives four camera settings (distance, height, width, quarter damping) from paired sliders,
 * value labels and step buttons. Each CameraGauge keeps a min/max range and its last value, and
 * slider positions 0..1 map linearly into that range. Awake finds the widgets, wires the buttons
 * and moves every slider to the position of 1.0, and Start then fetches the CameraManager from the
 * main camera. Every LateUpdate reads the sliders back and sends all four values to the camera.
 * The step buttons set the value first and then move the slider to match.
 */
using UnityEngine;

public class UI_CameraGaugeControl : BaseUIComponent
{
	/// <summary>
	/// Holds the state for one setting: its widgets, the range used to map the slider, and the
	/// value last sent to the camera.
	/// </summary>
	class CameraGauge
	{
		public UISlider m_slider;
		public UILabel 	m_label;
		public float 	m_fMax;
		public float 	m_fMin;
		public float 	m_fValue;
	}

	CameraGauge 		m_cgDistance 		= new CameraGauge ();
	CameraGauge 		m_cgHeight 			= new CameraGauge ();
	CameraGauge 		m_cgWidth 			= new CameraGauge ();
	CameraGauge			m_cgQuarterDamping	= new CameraGauge ();

	CameraManager 	m_CameraManager;

	void Awake()
	{
		m_cgDistance.m_fMax 	= 10.0f;
		m_cgDistance.m_fMin 	= 0.0f;

		m_cgHeight.m_fMax 		= 10.0f;
		m_cgHeight.m_fMin 		= 0.0f;

		m_cgWidth.m_fMax 		= 10.0f;
		// Width has a nonzero floor, so its slider maps 0..1 onto 0.05..10 instead of 0..10.
		m_cgWidth.m_fMin 		= 0.05f;

		m_cgQuarterDamping.m_fMax 		= 10.0f;
		m_cgQuarterDamping.m_fMin 		= 0.0f;

		m_cgDistance.m_label 		= transform.Find("Distance/Lb_Value").GetComponent<UILabel>();
		m_cgHeight.m_label 			= transform.Find("Height/Lb_Value").GetComponent<UILabel>();
		m_cgWidth.m_label 			= transform.Find("Width/Lb_Value").GetComponent<UILabel>();
		m_cgQuarterDamping.m_label 	= transform.Find("QuarterDamping/Lb_Value").GetComponent<UILabel>();

		m_cgDistance.m_slider 			= transform.Find("Distance/Slider").GetComponent<UISlider>();
		m_cgHeight.m_slider 			= transform.Find("Height/Slider").GetComponent<UISlider>();
		m_cgWidth.m_slider 				= transform.Find("Width/Slider").GetComponent<UISlider>();
		m_cgQuarterDamping.m_slider 	= transform.Find("QuarterDamping/Slider").GetComponent<UISlider>();

		UIButton btInit = transform.Find ("Bt_Init").GetComponent<UIButton> ();
		EventDelegate.Set (btInit.onClick, InitSlider);

		// The step is in gauge units, not slider units: on a 0..10 range, 0.02 moves the slider by
		// 0.002.
		float fStep = 0.02f;
		UIButton btIncrease = transform.Find ("Distance/Bt_Increase").GetComponent<UIButton> ();
		EventDelegate.Set (btIncrease.onClick, () => 
			{
				SetSliderByButton( m_cgDistance, fStep, true );
			});
		UIButton btDecrease = transform.Find ("Distance/Bt_Decrease").GetComponent<UIButton> ();
		EventDelegate.Set (btDecrease.onClick, () => 
			{
				SetSliderByButton( m_cgDistance, fStep, false );
			});

		btIncrease = transform.Find ("Height/Bt_Increase").GetComponent<UIButton> ();
		EventDelegate.Set (btIncrease.onClick, () => 
			{
				SetSliderByButton( m_cgHeight, fStep, true );
			});
		btDecrease = transform.Find ("Height/Bt_Decrease").GetComponent<UIButton> ();
		EventDelegate.Set (btDecrease.onClick, () => 
			{
				SetSliderByButton( m_cgHeight, fStep, false );
			});

		btIncrease = transform.Find ("Width/Bt_Increase").GetComponent<UIButton> ();
		EventDelegate.Set (btIncrease.onClick, () => 
			{
				SetSliderByButton( m_cgWidth, fStep, true );
			});
		btDecrease = transform.Find ("Width/Bt_Decrease").GetComponent<UIButton> ();
		EventDelegate.Set (btDecrease.onClick, () => 
			{
				SetSliderByButton( m_cgWidth, fStep, false );
			});
		
		btIncrease = transform.Find ("QuarterDamping/Bt_Increase").GetComponent<UIButton> ();
		EventDelegate.Set (btIncrease.onClick, () => 
			{
				SetSliderByButton( m_cgQuarterDamping, fStep, true );
			});
		btDecrease = transform.Find ("QuarterDamping/Bt_Decrease").GetComponent<UIButton> ();
		EventDelegate.Set (btDecrease.onClick, () => 
			{
				SetSliderByButton( m_cgQuarterDamping, fStep, false );
			});

		// This runs before Start, so m_CameraManager is still unset here; the first values reach
		// the camera in the first LateUpdate after Start.
		InitSlider ();
	}

	void Start()
	{
		m_CameraManager = Camera.main.GetComponent<CameraManager> ();
	}
	
	void LateUpdate()
	{
		SetSlider ();
	}

	void SetSlider()
	{
		// Nothing is read or sent until Start has found the CameraManager.
		if( m_CameraManager == null )
			return;

		m_cgDistance.m_fValue 			= CalcurateValue (m_cgDistance.m_slider, m_cgDistance.m_label, m_cgDistance.m_fMin, m_cgDistance.m_fMax, m_cgDistance.m_fValue);
		m_cgHeight.m_fValue 			= CalcurateValue (m_cgHeight.m_slider, m_cgHeight.m_label, m_cgHeight.m_fMin, m_cgHeight.m_fMax, m_cgHeight.m_fValue);
		m_cgWidth.m_fValue 				= CalcurateValue (m_cgWidth.m_slider, m_cgWidth.m_label, m_cgWidth.m_fMin, m_cgWidth.m_fMax, m_cgWidth.m_fValue);
		m_cgQuarterDamping.m_fValue 	= CalcurateValue (m_cgQuarterDamping.m_slider, m_cgQuarterDamping.m_label, 
			m_cgQuarterDamping.m_fMin, m_cgQuarterDamping.m_fMax, m_cgQuarterDamping.m_fValue);
		
		m_CameraManager.ChangeCameraValue( m_cgDistance.m_fValue, m_cgHeight.m_fValue, m_cgWidth.m_fValue, m_cgQuarterDamping.m_fValue );
	}

	float CalcurateValue( UISlider slider, UILabel label, float fMin, float fMax, float fValue )
	{
		// This maps the slider position into the range. With min 0.05, max 10 and slider 0.5, the
		// value is 9.95 * 0.5 + 0.05 = 5.025.
		float fSrcValue = ( fMax - fMin ) * slider.value + fMin;
		// The label is rewritten only when the derived value differs from the stored one, so an
		// untouched slider causes no text update.
		if (fValue != fSrcValue) 
		{
			fValue 			= fSrcValue;
			label.text 		= fValue.ToString ();
		}
		return fValue;
	}

	void InitSlider()
	{
		InitEachSlider (m_cgDistance.m_slider, m_cgDistance.m_fMin, m_cgDistance.m_fMax);
		InitEachSlider (m_cgHeight.m_slider, m_cgHeight.m_fMin, m_cgHeight.m_fMax);
		InitEachSlider (m_cgWidth.m_slider, m_cgWidth.m_fMin, m_cgWidth.m_fMax);
		InitEachSlider (m_cgQuarterDamping.m_slider, m_cgQuarterDamping.m_fMin, m_cgQuarterDamping.m_fMax);
	}

	void InitEachSlider( UISlider slider, float fMin, float fMax )
	{
		// This is the inverse of the CalcurateValue mapping for a start value of 1.0. Distance
		// gives (1 - 0) / 10 = 0.1, and width gives (1 - 0.05) / 9.95 ≈ 0.0955.
		float fSrcValue = 1.0f;
		slider.value = (fSrcValue - fMin) / (fMax - fMin);
	}
		
	void SetSliderByButton( CameraGauge gauge, float fStep, bool bCheckIncrease )
	{
		if (bCheckIncrease) 
		{
			// The step is clamped to the range: from 9.99, adding 0.02 gives 10.01, which fails
			// the test, so the value becomes exactly 10.
			if( gauge.m_fValue +  fStep < gauge.m_fMax)
			{
				gauge.m_fValue 	+= fStep;
			}
			else
			{
				gauge.m_fValue 	= gauge.m_fMax;
			}
		} 
		else 
		{
			// Likewise, decreasing from 0.01 would give -0.01, so the value is set to the minimum,
			// 0.
			if( gauge.m_fValue -  fStep > gauge.m_fMin)
			{
				gauge.m_fValue 	-= fStep;
			}
			else
			{
				gauge.m_fValue 	= gauge.m_fMin;
			}
		}

		gauge.m_label.text 	= gauge.m_fValue.ToString();
		// The slider is moved to match the new value, so the next LateUpdate derives the same
		// number, up to float rounding.
		gauge.m_slider.value 	= (gauge.m_fValue - gauge.m_fMin) / (gauge.m_fMax - gauge.m_fMin);

		// All four current values are sent, not only this gauge's, the same set that SetSlider
		// sends.
		m_CameraManager.ChangeCameraValue( m_cgDistance.m_fValue, m_cgHeight.m_fValue, m_cgWidth.m_fValue, m_cgQuarterDamping.m_fValue );
	}
}
