using UnityEngine;

public class puntaje : MonoBehaviour {

	private int puntos = 0;
	public TextMesh Tex; 
	private AudioSource hit;

	void Start () {

		hit = this.gameObject.GetComponent<AudioSource>();



	}

	void OnCollisionEnter(Collision collision){
	
			if(collision.gameObject.name == "lata"){
				// Each hit by an object named "lata" adds a point and shows the total.
				puntos++;
				Tex.text = puntos.ToString();
				collider.gameObject.name = "latabotada";
				hit.Play();
			}
	}
}
