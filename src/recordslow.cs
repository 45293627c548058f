/*
 * Once bend is called, bends an AudioSource's pitch toward a target and fades it to silence.
 */
using UnityEngine;

public class recordslow : MonoBehaviour
{
	public AudioSource audio;
	public bool pitchbendin;
	public float bendamt;
	public float targetpitch = 1f;
	// Use this for initialization
	void Start()
	{
		audio = GetComponent<AudioSource>();
	}

	// Update is called once per frame
	void Update ()
	{
		if (pitchbendin)
		{
			// bendamt eases toward 0.2, so the pitch factor rises toward 0.4. Volume aims at -1
			// and is clamped at 0.
			bendamt = Mathf.Lerp(bendamt,0.2f,0.15f);
			audio.pitch = Mathf.Lerp(audio.pitch,targetpitch,1f*bendamt*2);
			audio.volume = Mathf.Max(0f,Mathf.Lerp(audio.volume,-1,bendamt));
		}
	}
	public void bend(float amt)
	{
		targetpitch = amt;
		pitchbendin = true;
	}
}
