using UnityEngine;

public class triturador : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Destroys the whole GameObject of anything that touches this one.
	/// </summary>
	void OnCollisionEnter(Collision collision){
		Object.Destroy(collision.gameObject);
	}
}
