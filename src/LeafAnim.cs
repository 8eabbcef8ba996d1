/*
 * Plays a close clip and, 1.2 s later, an open clip when button sounds are on, then destroys its
 * object 1.5 s after that. CloseLeaf destroys it at once.
 */
using UnityEngine;
using System.Collections;

public class LeafAnim : MonoBehaviour 
{
	public AudioClip clip_close;
	public AudioClip clip_open;

	AudioSource thisSource;
    
	IEnumerator Start()
	{
		thisSource=GetComponent<AudioSource>();
		if(LannoLin.Controllers.AudioManager.IsBtnSound)
			thisSource.PlayOneShot(clip_close);
		yield return new WaitForSeconds(1.2f);
		if(LannoLin.Controllers.AudioManager.IsBtnSound)
			thisSource.PlayOneShot(clip_open);
		yield return new WaitForSeconds(1.5f);
		Destroy(this.gameObject);
	}

	public void StartLeaf()
	{
	}

	public void CloseLeaf()
	{
		Destroy(this.gameObject);
	}
}
