using UnityEngine;

public class cambiarescena : MonoBehaviour {

	private bool b= true;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// b lets only the first click load scene index 1.
	/// </summary>
	public void OnClickButton(){
			if(b){
			Application.LoadLevel(1);
			}
			b = false;
	}

}
