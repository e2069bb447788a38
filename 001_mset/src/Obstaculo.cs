using UnityEngine;

public class Obstaculo : MonoBehaviour {

	public float velocidad = 10;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Spins about local Z at velocidad degrees per second, independent of frame rate.
		transform.Rotate(0,0,velocidad * Time.deltaTime);
		}
}
