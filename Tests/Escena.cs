using UnityEngine;
using Xunit;

// The engine's scene is one for the whole process, as in Unity: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene, at time 0.
/// </summary>
public abstract class Escena
{
	protected Escena() => Host.Reset();

	protected static GameObject Objeto(string nombre, Vector3 posicion = default)
	{
		var objeto = new GameObject(nombre);
		objeto.transform.position = posicion;
		return objeto;
	}

	protected static void Cerca(Vector3 esperado, Vector3 real) =>
		Assert.True(Vector3.Distance(esperado, real) < 1e-3f, $"{esperado} != {real}");
}
