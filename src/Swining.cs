/*
 * An empty MonoBehaviour: its Awake and Update do nothing.
 */
using UnityEngine;

public class Swining : MonoBehaviour {
	void Awake () 
	{
		
	}
	void Update () 
	{
		
	}
}
