using UnityEngine;
using System.Collections;

/// <summary>
/// Aclara el material del objeto "fade": de opaco a transparente en duracion segundos.
/// </summary>
public class Fade_out : MonoBehaviour {

	public float duracion = 1.0f;

	public void Activar(bool activar){
		if(activar){
			StartCoroutine(Fundido(GetComponent<Renderer>().material, Fade.Out, duracion));
		}
	}

	/// <summary>
	/// Lleva el alfa del material a 1 (Fade.In) o a 0 (Fade.Out), un paso por cuadro.
	/// </summary>
	public static IEnumerator Fundido(Material material, Fade direccion, float duracion){
		for(float t = 0; ; t += Time.deltaTime){
			float alfa = Mathf.Clamp01(t / duracion);
			Color c = material.color;
			c.a = direccion == Fade.In ? alfa : 1 - alfa;
			material.color = c;
			if(t >= duracion){
				yield break;
			}
			yield return null;
		}
	}
}
