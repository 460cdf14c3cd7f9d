/*
 * An empty MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class UI_Mission_Bingo_Checker : MonoBehaviour 
{
	void Start () 
	{	
	}
	
	void Update () 
	{
	}
}
