/*
 * Swaps the scene from tunnel to outdoor state when a collider tagged "Bus" enters this trigger:
 * it changes the background sound and lighting, sets the ambient colour and hides the plane.
 */
using UnityEngine;

public class LeaveMine : MonoBehaviour {
	public GameObject Directionallight;
	public GameObject plane;
	public GameObject Tunnellight;
	private Color myColor;
	// Use this for initialization
	void Start () {
        // Start builds the ambient colour used on exit; equal channels give a neutral grey at full
        // opacity.
        myColor.r = 0.61960787f;
        myColor.g = 0.61960787f;
        myColor.b = 0.61960787f;
        myColor.a = 1.0f;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Bus") {
			GameObject.Find("GPSoundTunnel").audio.Stop();
			GameObject.Find("GPSound").audio.Play();
			Tunnellight.SetActive(false);
			Directionallight.SetActive(true);
			RenderSettings.ambientLight = myColor;
			plane.SetActive(false);
		}
	}
}
