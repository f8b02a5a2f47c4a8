using UnityEngine;
using System.Collections;

public class DelayPlayAudio : MonoBehaviour
{
	public float _second;
	public AudioSource _AS;
	// Use this for initialization
	public IEnumerator Start ()
	{
		_AS = gameObject.GetComponent<AudioSource>();
		// Stops any play-on-awake start so the delay comes first.
		_AS.Stop();
		yield return new WaitForSeconds(_second);
		_AS.Play();
	}
}
