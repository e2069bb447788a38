/*
 * Fires a projectile along this object's forward axis on Fire1 or once tiempo exceeds fireRate,
 * destroying it after 3 seconds. Each shot starts two chained 3-second coroutines that disable
 * then re-enable plano and swap to the next niveles entry; when Nivel reaches 3 it fades to the
 * lobby scene instead.
 */
using UnityEngine;
using System.Collections;

public class Disparar : MonoBehaviour {

	public GameObject projectile;
	
	public float speed = 1;

	private float tiempo = 0;
	
	private float tiempo2 =0;

	public float fireRate = 3;

	public Animator carga;

	public MeshCollider plano;

	private int Nivel = 0;
	public GameObject[] niveles;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		tiempo2 += Time.deltaTime;
		print(tiempo);

		// Once 3 seconds have passed, the "disparo" trigger fires while tiempo sits at zero.
		if(tiempo==0 && tiempo2>3){
			carga.SetTrigger("disparo");
		}

		if(tiempo2 > 3){
		tiempo += Time.deltaTime;

		}	
		if(Input.GetButtonDown("Fire1") || tiempo >fireRate){
			
			GameObject a = Instantiate(projectile, transform.position, transform.rotation) as GameObject;
					
			Rigidbody rb = a.GetComponent<Rigidbody>();
			
		rb.velocity = transform.TransformDirection(Vector3.forward * speed);

			Destroy (rb.gameObject, 3);

			// Negative so no automatic shot follows; Reespawn2 resets tiempo to 0 six seconds
			// later.
			tiempo= -6;

			StartCoroutine(Reespawn());
				}	
	}
	
	 IEnumerator Reespawn() {

		yield return new WaitForSeconds(3);

		plano.enabled = false;

		StartCoroutine(Reespawn2());
	}

	IEnumerator Reespawn2() {
		
		yield return new WaitForSeconds(3);
		
		plano.enabled = true;

		if(Nivel == 0){
			niveles[Nivel].SetActive(false);
			niveles[Nivel+1].SetActive(true);
		}

		if(Nivel == 1){
			niveles[Nivel].SetActive(false);
			niveles[Nivel+1].SetActive(true);
		}

		if(Nivel == 2){
			niveles[Nivel].SetActive(false);
			niveles[Nivel+1].SetActive(true);
		}
		if(Nivel == 3){
			Fade_in entrada = GameObject.Find("fade").GetComponent<Fade_in>();
			entrada.ActivarFade_CargarEscena ("Torlefen Lobby");
		}
		Nivel++;
		tiempo = 0;
	
	}

}
