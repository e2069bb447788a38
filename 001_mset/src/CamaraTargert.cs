/*
 * Gaze selection: each frame a ray from the viewport center finds the collider under the
 * crosshair, highlights any ObjectController there and times the gaze. After two seconds the lobby
 * scene fades to a scene named after the object, while the workshop scene dims every AudioSource
 * and plays the clip named like it. Update and ReproducirAudio share bandera, which gates
 * restoring full volume.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof (Camera))]
public class CamaraTargert : MonoBehaviour {

	private Camera cam;
	private float segundos = 0;
	public AudioClip[] audioList;
	private AudioClip sonido;
	private int posicionSonido;
	/// <summary>
	/// ~0 sets every bit, so by default the ray hits all layers.
	/// </summary>
	public LayerMask targetingLayerMask = ~0;
	private float targetingRayLength = Mathf.Infinity;

	private bool seleccionloby = true;

	private bool bandera = true;
	private bool contarSegundos = true;

	void Start () {

		cam = GetComponent<Camera>();
	}
	
	void Update () {
			Transform t = null;

			if(cam != null){
					
					RaycastHit hit;
					// (0.5, 0.5) in viewport space is the screen center, so selection follows
					// where the camera points.
					Ray ray = cam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0.0f));

					if (Physics.Raycast(ray, out hit, targetingRayLength, targetingLayerMask.value)) {
						
						t = hit.collider.transform;
					}

					if (t!=null && t.GetComponent<ObjectController>() != null) {

							print(t.name);
							ObjectController o = t.GetComponentInParent<ObjectController>();
							o.seleccionHalo();		
							if(contarSegundos){
									// At 60 fps about 120 frames of unbroken gaze reach the
									// 2-second threshold.
									segundos +=	Time.deltaTime;
								}

							if(Application.loadedLevelName == "Torlefen Lobby" && seleccionloby && segundos>=2){
									o.gameObject.SetActive(false);
									Fade_in entrada = GameObject.Find("fade").GetComponent<Fade_in>();

									entrada.ActivarFade_CargarEscena(o.name);
									// Cleared so the lobby scene load fires only once.
									seleccionloby = false;
								}

							if( Application.loadedLevelName == "Workshop_Capacitacion" && segundos>=2){
									if(bandera){
											AudioSource[] volume = Object.FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
										foreach(AudioSource a in volume){
												a.volume = 0.1f;
											}
										sonido = saber_audio(o,audioList);	
										// ReproducirAudio clears bandera before its first yield, so the
										// restore below is skipped and volumes stay dimmed until
										// the clip ends.
										if(sonido != null) StartCoroutine(ReproducirAudio(o,sonido));
										}
									
									print("TIEMPO: "+Time.deltaTime);
									// Resetting makes each further workshop trigger need another
									// two seconds of gaze.
									segundos = 0 ;
								}				


						} else {
								segundos = 0 ;
							}
			}

			if(bandera){

					AudioSource[] volume = Object.FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
				foreach(AudioSource a in volume){
						a.volume = 1f;
					}

				}		
	}

	
	IEnumerator ReproducirAudio(ObjectController hc,AudioClip sonido) {
		bandera = false;
		AudioSource vol = GetComponent<AudioSource>();
		vol.volume = 1f;
		print(Time.time);
		hc.Constante();
		audio.PlayOneShot(sonido);
		yield return new WaitForSeconds(sonido.length);
		bandera = true;
		hc.Constantefuera();

	}

	/// <summary>
	/// Returns the first clip whose name equals the collider's GameObject name, or null; audio.clip
	/// is left set to the last clip checked.
	/// </summary>
	AudioClip saber_audio(ObjectController hc,AudioClip[] audioList){
		posicionSonido = 0;
		while(posicionSonido<audioList.Length){
			audio.clip = audioList[posicionSonido];

			if(hc.collider.gameObject.name==audio.clip.name){ 
				print(audio.clip.name);
				return audio.clip; 
			}
			posicionSonido++;
		}
		print("no existe");
		return null;
	}
}
