/*
 * Plays this object's AudioSource whenever something named "lata" hits it.
 */
using UnityEngine;

public class efectoSonido : MonoBehaviour {

	private AudioSource hit;

	void Start () {

		hit = this.gameObject.GetComponent<AudioSource>();
	
	}

	void OnCollisionEnter(Collision collision){
	
			if(collision.gameObject.name == "lata"){
			hit.Play();	
			}
	}
}
