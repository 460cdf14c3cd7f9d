/*
 * Plain holder for a tutorial floor, step and completion flag.
 */
using UnityEngine;

public class TutorialData
{
	#region publicVar
	public  int		m_TutorialFloor;
	public  int 	m_TutoriaStep;
	
	public bool		m_CompleteTutoria;
	#endregion
}
