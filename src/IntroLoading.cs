/*
 * Waits two seconds after Start, then loads the _Splash scene.
 */
using UnityEngine;

public class IntroLoading : MonoBehaviour {


	// Use this for initialization
	void Start () {

		Invoke("LoadSpashScreen", 2);
		
	}
	
	public void LoadSpashScreen(){

		Application.LoadLevel ("_Splash");

	}

}
