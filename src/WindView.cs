/*
 * An empty component: Start and Update contain no code.
 */
using UnityEngine;

public class WindView : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
