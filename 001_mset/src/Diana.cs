/*
 * Relaunches a colliding rigidbody along this object's forward axis at 20 units per second.
 */
using UnityEngine;

public class Diana : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	void OnCollisionEnter (Collision collision) {
				
			Rigidbody rb = collision.gameObject.GetComponent<Rigidbody>();

			rb.velocity = transform.TransformDirection(Vector3.forward * 20);
			}
}
