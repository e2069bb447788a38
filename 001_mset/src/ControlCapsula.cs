/*
 * Times a scene: after tiempo_oscuridad_inicial seconds the Fade_out on the object named "fade" is
 * activated, and after tiempo_permanencia_Escena seconds its Fade_in loads the next scene. Both
 * coroutines start together in Start, so by default these happen 3 and 20 seconds in.
 */
using UnityEngine;
using System.Collections;

public class ControlCapsula : MonoBehaviour {




	private float tim = 0;
	public float tiempo_oscuridad_inicial = 3.0f;
	public float tiempo_permanencia_Escena = 20.0f;
	public bool CanPause = true;



	// Use this for initialization
	void Start () {

		StartCoroutine (oscuridad_inicial());
		StartCoroutine (permanencia_escena());


	}
	
	// Update is called once per frame
	void Update () {

		// In scene index 1, any key press while CanPause is false restores normal time and audio
		// volume.
		if(Input.anyKeyDown && Application.loadedLevel == 1){
			if(!CanPause)
			{ 
				Time.timeScale = 1;
				CanPause = true;
				AudioListener.volume = 1;
			
			
			}
		}
		tim += Time.deltaTime ;
	}

	IEnumerator oscuridad_inicial()
	{
		yield return new WaitForSeconds (tiempo_oscuridad_inicial);

		Fade_out salida = GameObject.Find ("fade").GetComponent<Fade_out> ();


		salida.Activar (true);

	
	}

	IEnumerator permanencia_escena()
	{
		yield return new WaitForSeconds (tiempo_permanencia_Escena);
		
		Fade_in entrada = GameObject.Find ("fade").GetComponent<Fade_in> ();
		
		
		entrada.ActivarFade_CargarEscena ();
		
		
		
	}

}
