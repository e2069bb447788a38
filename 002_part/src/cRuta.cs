/*
 * Turns a GameObject's child transforms into a route of points and returns the world position at a
 * given distance along it. Awake reads each child's position into an index taken from its name,
 * removes the children and caches segment lengths, so Posicion must only be called after Awake.
 * Posicion chooses looping, back-and-forth or single-pass travel and passes the distance to the
 * matching walker. Each walker sums segment lengths until it reaches the segment holding the
 * point, then moves along that segment by the leftover distance.
 */
using System;
using UnityEngine;

[Serializable]
public class cRuta : MonoBehaviour
{
    private Vector3[] Nodo;
    private int nNodo;
    /// <summary>
    /// Distancia[i] is the length from node i to node i+1, and the last entry closes the loop back
    /// to node 0.
    /// </summary>
    private float[] Distancia;
    /// <summary>
    /// dRuta is the open path length from the first node to the last; dBucle also includes the
    /// closing segment.
    /// </summary>
    private float dRuta;
    private float dBucle;

    public virtual void Awake()
    {
        nNodo = gameObject.transform.childCount;
        if (nNodo > 0)
        {
            Nodo = new Vector3[nNodo];

            foreach (Transform nodo in gameObject.transform)
            {
                // A child name that is not an integer, or is outside 0 to nNodo-1, throws; a
                // duplicate name leaves another slot at zero.
                Nodo[int.Parse(nodo.name)] = nodo.position;

                Destroy(nodo.gameObject);
            }

            if (nNodo > 1)
            {
                Distancia = new float[nNodo];
                for (var i = 0; i < nNodo; i++)
                {
                    if (i == nNodo - 1)
                        Distancia[i] = Vector3.Distance(Nodo[0], Nodo[i]);
                    else
                        Distancia[i] = Vector3.Distance(Nodo[i], Nodo[i + 1]);

                    dBucle += Distancia[i];
                }

                dRuta = dBucle - Distancia[nNodo - 1];
            }
        }
    }

    public virtual Vector3 RutaBucle(float dist)
    {
        int i;

        var distNodo = 0.0f;
        Vector3 posicion;

        // Example: nodes (0,0,0), (10,0,0) and (10,10,0) give segments 10, 10 and 14.14, so dist
        // 15 passes the first, stops on the second with 5 left, and returns (10,5,0).
        for (i = 0; i < nNodo; i++)
        {
            distNodo += Distancia[i];
            if (distNodo >= dist)
            {
                distNodo -= Distancia[i];
                distNodo = dist - distNodo;
                break;
            }
        }

        if (i == nNodo - 1)
            posicion = Nodo[0] - Nodo[i];
        else
            posicion = Nodo[i + 1] - Nodo[i];

        posicion.Normalize();
        posicion *= distNodo;
        posicion += Nodo[i];

        return posicion;
    }

    public virtual Vector3 RutaPingPong(float dist)
    {
        int i;

        var distNodo = 0.0f;
        // Even cycles walk forward from node 0 and odd cycles walk backward from the last node;
        // for example, dRuta 20 and dist 25 give cycle 1 with 5 left, measured back from the last
        // node.
        var ciclo = Mathf.FloorToInt(dist / dRuta);
        var distRestante = dist % dRuta;
        Vector3 posicion;

        if (ciclo % 2 == 0)
        {
            for (i = 0; i < nNodo - 1; i++)
            {
                distNodo += Distancia[i];
                if (distNodo >= distRestante)
                {
                    distNodo -= Distancia[i];
                    distNodo = distRestante - distNodo;
                    break;
                }
            }

            posicion = Nodo[i + 1] - Nodo[i];
        }
        else
        {
            for (i = nNodo - 1; i > 0; i--)
            {
                distNodo += Distancia[i - 1];
                if (distNodo >= distRestante)
                {
                    distNodo -= Distancia[i - 1];
                    distNodo = distRestante - distNodo;
                    break;
                }
            }

            posicion = Nodo[i - 1] - Nodo[i];
        }

        posicion.Normalize();
        posicion *= distNodo;
        posicion += Nodo[i];

        return posicion;
    }

    public virtual Vector3 RutaUnaVez(float dist)
    {
        int i;

        var distNodo = 0.0f;
        Vector3 posicion;

        // Only open segments are walked; dist is clamped to dRuta by the caller, and the last
        // segment takes what rounding leaves.
        for (i = 0; i < nNodo - 1; i++)
        {
            distNodo += Distancia[i];
            if (distNodo >= dist || i == nNodo - 2)
            {
                distNodo -= Distancia[i];
                distNodo = dist - distNodo;
                break;
            }
        }

        posicion = Nodo[i + 1] - Nodo[i];

        posicion.Normalize();
        posicion *= distNodo;
        posicion += Nodo[i];

        return posicion;
    }

    public virtual Vector3 Posicion(float distancia)
    {
        return Posicion(distancia, 1);
    }

    public virtual Vector3 Posicion(float distancia, int modo)
    {
        Vector3 posicion;

        // An empty route returns the origin and a single node is returned unchanged, since neither
        // has segments to walk.
        if (nNodo == 0)
            posicion = Vector3.zero;
        else if (nNodo == 1)
            posicion = Nodo[0];
        else
        {
            // Mode 1 wraps the distance around the closed loop, mode 2 bounces between the ends,
            // and any other value stops at the last node.
            switch (modo)
            {
                case 1:
                    posicion = RutaBucle(distancia % dBucle);
                    break;

                case 2:
                    posicion = RutaPingPong(distancia);
                    break;

                default:
                    if (distancia > dRuta)
                        distancia = dRuta;

                    posicion = RutaUnaVez(distancia);
                    break;
            }
        }

        return posicion;
    }

    public virtual float GetdRuta()
    {
        return dRuta;
    }

    public virtual float GetdBucle()
    {
        return dBucle;
    }

    public virtual void Main()
    {

    }
}
