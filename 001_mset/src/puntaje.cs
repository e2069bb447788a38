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
				// Each hit by an object named "lata" adds a point and shows the total; the can is
				// renamed so that it scores once.
				puntos++;
				Tex.text = puntos.ToString();
				collision.gameObject.name = "latabotada";
				hit.Play();
			}
	}
}
