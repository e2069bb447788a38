using UnityEngine;

/// <summary>
/// visible is reset at the end of every Update unless mantener is set, so a highlight lasts only
/// while a caller keeps setting it.
/// </summary>
public class ObjectController : MonoBehaviour {


	public GameObject corona;

	private GameObject nuevo;
	public GameObject aurora;
	public float alturaCorona = 1; //Distancia entre el pivote del objeto y el centro de la corona

	public bool visible;

	private Behaviour halo;
	private bool seleccionado;
	private Quaternion rotacion = Quaternion.identity;


	private bool mantener;

	void Start () {

		if(aurora != null){
			aurora.SetActive(false);
		}

		// Halo is fetched by name and kept as a Behaviour so it can be toggled.
		if(GetComponent("Halo")!=null){

				halo = (Behaviour)GetComponent("Halo");
			}

	}
	
	void Update () {
	
		 if( visible && GetComponent("Halo")!=null){

					halo.enabled = true;

			} else if(GetComponent("Halo")!=null){

						halo.enabled = false;
					}


	//permite buscar una copia de la corona , para saber si esta en escena
		if(nuevo == null && visible && corona!=null ){

				Vector3 posicion;
				float tempLocal = transform.localPosition.y; //posicion central de la copa

				print("temlocal"+tempLocal);

				// Example: local y 0.5, lossy scale y 2 and alturaCorona 1 give a world y of 3.5.
				tempLocal = alturaCorona+tempLocal+transform.lossyScale.y;//distancia hasta el centro de la copa y hasta el tope , por se usa alturaCorona

				posicion = transform.position;
				posicion.y = tempLocal;
				print(posicion);

				nuevo = Instantiate(corona,posicion,rotacion)as GameObject;

				if(GetComponent("Halo")!=null){
						halo.enabled = true;
					}
			}

		if(!visible && nuevo!=null && corona!=null ){

				// Once this object's crown is destroyed, nuevo reads as null and the next selection
				// spawns a new one.
				Destroy(nuevo);

				if(GetComponent("Halo")!=null){

						halo.enabled = false;
					}

			}

		if(visible && aurora!= null){

				aurora.SetActive(true);

					} else if(aurora!= null){

									aurora.SetActive(false);
								}

		if(visible){
				SeleccionTransparente();
				
			} else {
				
				desSeleccionTransparente();
			}

		if(!mantener){
				visible = false;
			}
		}

	public void Constante(){
			mantener = true;
		}

	public void Constantefuera(){
			mantener = false;
		}

	public void seleccionHalo(){
			print("halo");
			visible = true;
		}

	public  void seleccionAurora(){
		
		visible = true;
	}

	public void SeleccionTransparente(){

		seleccionado = true;

		Renderer[] renderers = GetComponentsInChildren<Renderer>();

	foreach( Renderer object1 in renderers){

				// Renderer.material yields a per-renderer copy, so objects sharing the material
				// stay unaffected.
				object1.material.SetFloat("_EmissionLM", 0.5f);

			}
		}

	public void desSeleccionTransparente(){

		seleccionado = false;

		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		
		foreach( Renderer object1 in renderers){

				object1.material.SetFloat("_EmissionLM", 0.0f);

				}
		}		

	public bool bolTransparente(){
		
		return seleccionado;
		}

}
