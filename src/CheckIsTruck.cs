/*
 * Handles trigger contacts: touching a "TruckBack" collider freezes this body and parents its load
 * under the truck, while touching a "hurdle" during play hides the player dot and ends the game
 * through GamePlayScript.
 */
using UnityEngine;

public class CheckIsTruck : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
	void  OnTriggerEnter ( Collider other  ){
		
		if(other.collider.tag == "TruckBack"){
			
			this.gameObject.rigidbody.isKinematic = true;
			
			// The grandparent goes under the truck back, so the whole load rides along.
			this.gameObject.transform.parent.parent.parent = other.transform;
		
			
		}
		if(other.collider.tag == "hurdle")
		{
			// Setting isGameComplete below makes this guard skip later hurdle hits, so GameOver
			// runs at most once.
			if(!GameObject.FindObjectOfType<GamePlayScript>().isGameComplete && !GameObject.FindObjectOfType<GamePlayScript>().unLoadButtonClick ){
				print("CheckIsTruck");
				GameObject.Find("Playerdot").SetActive(false);
				GameObject.FindObjectOfType<GamePlayScript>().isGameComplete = true;
				LevelComplete();
			}
		
		}
		
		
		
		
		
	}
	
	void  LevelComplete (){
		GameObject.FindObjectOfType<GamePlayScript>().GameOver ();
	}
}
