using UnityEngine;

public class cambiarescena : MonoBehaviour {

	private bool primerClic= true;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// primerClic lets only the first click load scene index 1.
	/// </summary>
	public void OnClickButton(){
			if(primerClic){
			Application.LoadLevel(1);
			}
			primerClic = false;
	}

}
