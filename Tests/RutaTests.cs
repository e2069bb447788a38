using UnityEngine;
using Xunit;

public class RutaTests : Escena
{
	// Children named 0..n-1, made in reverse so that the names, not the order, give the path.
	private static cRuta Ruta(params Vector3[] nodos)
	{
		var ruta = Objeto("ruta");
		for (int i = nodos.Length - 1; i >= 0; i--)
		{
			var nodo = Objeto(i.ToString());
			nodo.transform.parent = ruta.transform;
			nodo.transform.position = nodos[i];
		}
		return ruta.AddComponent<cRuta>();
	}

	private static cRuta Triangulo() => Ruta(Vector3.zero, new Vector3(3, 0, 0), new Vector3(3, 4, 0));

	[Fact]
	public void LaRutaLeeSusNodosYLosQuita()
	{
		var ruta = Triangulo();
		Host.Frame(0.1f);
		Assert.Equal(0, ruta.transform.childCount);
		Assert.Equal(7f, ruta.GetdRuta());
		Assert.Equal(12f, ruta.GetdBucle());
		Cerca(new Vector3(3, 2, 0), ruta.Posicion(5));
		Cerca(new Vector3(3, 2, 0), ruta.Posicion(9, 2));
		Cerca(new Vector3(3, 4, 0), ruta.Posicion(100, 3));
	}

	[Fact]
	public void LosModosYLosExtremosDeLaRuta()
	{
		var ruta = Triangulo();
		// The loop wraps and comes back along the closing segment.
		Cerca(new Vector3(1, 0, 0), ruta.Posicion(13));
		Cerca(new Vector3(1.2f, 1.6f, 0), ruta.Posicion(10, 1));
		// Ping-pong goes forward on even cycles, back on odd ones, never on the closing segment.
		Cerca(new Vector3(2, 0, 0), ruta.Posicion(16, 2));
		Cerca(new Vector3(3, 3, 0), ruta.Posicion(8, 2));
		// Any other mode stops at the end.
		Cerca(new Vector3(3, 1, 0), ruta.Posicion(4, 0));
		Cerca(new Vector3(3, 4, 0), ruta.Posicion(7, 5));
		// Summed segment by segment, this path falls just short of its length.
		Cerca(new Vector3(2, 2, 0), Ruta(new Vector3(9, 9, 0), new Vector3(9, 6, 0), new Vector3(2, 2, 0)).Posicion(100, 0));

		Cerca(Vector3.zero, Ruta().Posicion(5));
		Cerca(new Vector3(2, 2, 2), Ruta(new Vector3(2, 2, 2)).Posicion(5, 2));
	}
}
