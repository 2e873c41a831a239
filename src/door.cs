/*
 * Unity component that only stores two public door flags, with no behavior.
 */
using UnityEngine;

public class door : MonoBehaviour {

	public bool freezY;

	public bool closed=true;
	
}
