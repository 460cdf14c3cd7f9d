/*
 * Holds the limit and reward labels of one reward row, found by child name in Awake and exposed
 * through properties so the owning popup can fill them.
 */
using UnityEngine;

public class UI_PvpRewardItem : MonoBehaviour
{

	UILabel 						m_lbLimit;
	public UILabel lbLimit
	{
		get{return m_lbLimit;}
		set{m_lbLimit = value;}
	}

	UILabel 						m_lbReward;
	public UILabel lbReward
	{
		get{return m_lbReward;}
		set{m_lbReward = value;}
	}

	void Awake()
	{
		m_lbLimit 					= transform.FindChild("Lb_Limit").GetComponent<UILabel>();
		m_lbReward					= transform.FindChild("Lb_Reward").GetComponent<UILabel>();
	}

	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
		

}
