/*
 * Drives this object's Animator, and for one tag also the Animator of the scene object named
 * "puerta", from trigger contacts. Each tagged trigger sets an animation parameter and is then
 * destroyed.
 */
using UnityEngine;

public class Bloqueo_animacion : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        //Animator
        animator = GetComponent<Animator>();
        // Looked up once by name, so that object must be active in the scene when Start runs.
        animator2 = GameObject.Find("puerta").GetComponent<Animator>();
        
	}

    private void OnTriggerEnter(Collider Objeto)
    {
        if (Objeto.gameObject.tag == "Bloqueo")
        {
            print("Comenzando Bloqueo");
            animator.SetTrigger("Bloqueo");
            animator2.SetTrigger("Bloqueo");
            // Destroying the trigger object keeps it from firing the animation again.
            Destroy(Objeto.gameObject);
        }
        if (Objeto.gameObject.tag == "Conversar")
        {
            print("comenzando desbloqueo");
            animator.SetBool("Volver_a_conversar", true);
            Destroy(Objeto.gameObject);
        }
        if (Objeto.gameObject.tag == "caminar")
        {
            print("Caminando");
            // The bool is set but never cleared here.
            animator.SetBool("Caminar", true);
            Destroy(Objeto.gameObject);
        }

    }

    private Animator animator;
    private Animator animator2;
    private Collider Objeto;
    private GameObject Objeto2;
}
