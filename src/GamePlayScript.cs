using UnityEngine;

/// <summary>
/// The level's state, on the object tagged "GamePlay". Ending the level pauses the truck tagged
/// "Bus"; a crash also tells it the game is over.
/// </summary>
public class GamePlayScript : MonoBehaviour {

	public static int life;
	public static bool isGameOver;
	public bool isGameComplete;
	public bool unLoadButtonClick;

	// The statics outlive a level, so each level starts them afresh.
	void Start () {
		life = 1;
		isGameOver = false;
	}

	public void SetGameOverWithCrash (int crashType) {
		GameObject bus = GameObject.FindGameObjectWithTag("Bus");
		bus.SendMessage("SetGameOverWithCrash", true);
		bus.SendMessage("Pause", true);
	}

	public void GameOver () {
		GameObject.FindGameObjectWithTag("Bus").SendMessage("Pause", true);
	}
}
