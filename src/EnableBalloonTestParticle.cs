/*
 * Turns emission back on for this particle system and its orange, violet and yellow children when
 * it is disabled, undoing what EnableBalloonParticle switches off so a later use emits again.
 */
using UnityEngine;

public class EnableBalloonTestParticle : MonoBehaviour {

	public void OnDisable(){
		ParticleSystem.EmissionModule subemitorvalue=transform.GetComponent<ParticleSystem> ().emission;
		subemitorvalue.enabled = true;

		ParticleSystem.EmissionModule subemitorvalue1 =transform.Find("balloon-orange").GetComponent<ParticleSystem> ().emission;
		subemitorvalue1.enabled = true;

		ParticleSystem.EmissionModule subemitorvalue2 = transform.Find ("balloon-violet").GetComponent<ParticleSystem> ().emission;
		subemitorvalue2.enabled = true;

		ParticleSystem.EmissionModule subemitorvalue3 = transform.Find ("balloon-yellow").GetComponent<ParticleSystem> ().emission;
		subemitorvalue3.enabled = true;
	}
}
