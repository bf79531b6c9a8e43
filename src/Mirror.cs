/*
 * Every frame, sets this object's position to the original's with y negated, and its rotation with
 * y and w negated.
 */
using UnityEngine;

public class Mirror : MonoBehaviour {
	
	public Transform original;
	
	void Update () 
	{
		transform.position = new Vector3(original.position.x, -original.position.y, original.position.z);
		// Negating y and w gives the same rotation as negating x and z, since q and -q match.
		transform.rotation = new Quaternion(original.rotation.x , original.rotation.y*-1, original.rotation.z, original.rotation.w*-1);
	}
}
