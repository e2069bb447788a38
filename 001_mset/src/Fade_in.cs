using UnityEngine;
using System.Collections;

/// <summary>
/// Oscurece el material del objeto "fade": de transparente a opaco, y luego carga la escena.
/// </summary>
public class Fade_in : MonoBehaviour {

	public float duracion = 1.0f;
	public string escena = "Torlefen Lobby";

	public void ActivarFade_CargarEscena(){
		ActivarFade_CargarEscena(escena);
	}

	public void ActivarFade_CargarEscena(string escena){
		StartCoroutine(Cargar(escena));
	}

	IEnumerator Cargar(string escena){
		IEnumerator fundido = Fade_out.Fundido(GetComponent<Renderer>().material, Fade.In, duracion);
		while(fundido.MoveNext()){
			yield return fundido.Current;
		}
		Application.LoadLevel(escena);
	}
}
