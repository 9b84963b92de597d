/*
 * When an object tagged Bus enters this trigger, swaps the outdoor sound, light and plane for the
 * tunnel sound, light and a darker ambient light.
 */
using UnityEngine;

public class EnterMine : MonoBehaviour {

	public GameObject Directionallight;
	public GameObject plane;
	public GameObject Tunnellight;
	Color myColor;
	// Use this for initialization
	void Start () {
		// Each channel, 0.3529412, equals 90/255, giving an opaque dark grey.
		myColor.r = 0.3529412f;
		myColor.g = 0.3529412f;
		myColor.b = 0.3529412f;
		myColor.a = 1;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter (Collider other)
	{
		if(other.tag =="Bus"){
			GameObject.Find("GPSound").audio.Stop();
			GameObject.Find("GPSoundTunnel").audio.Play();
			Directionallight.SetActive(false);
			Tunnellight.SetActive(true);
			RenderSettings.ambientLight = myColor;
			plane.SetActive(false);
			
		}
	}


}
