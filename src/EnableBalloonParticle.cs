/*
 * Runs a timed balloon effect each time this object is enabled: it hides the child balloon, and
 * after 3 s it switches off emission on the sibling balloon-test system and its three coloured
 * children. It shows the balloon 1 s later and, after 5 s more, returns balloon-test to
 * ParticleSpawner's pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnableBalloonParticle : MonoBehaviour {

	void OnEnable(){
		transform.Find ("balloon").gameObject.SetActive (false);
		StartCoroutine("BalloonEnable");
	}

	IEnumerator BalloonEnable(){
		yield return new WaitForSeconds (3f);
		ParticleSystem.EmissionModule subemitorvalue1 = transform.parent.Find ("balloon-test").GetComponent<ParticleSystem> ().emission;
		// The emission module is a struct, but setting enabled on this copy still changes the
		// particle system.
		subemitorvalue1.enabled = false;

		ParticleSystem.EmissionModule subemitorvalue2 = transform.parent.Find ("balloon-test/balloon-orange").GetComponent<ParticleSystem> ().emission;
		subemitorvalue2.enabled = false;

		ParticleSystem.EmissionModule subemitorvalue3 = transform.parent.Find ("balloon-test/balloon-violet").GetComponent<ParticleSystem> ().emission;
		subemitorvalue3.enabled = false;

		ParticleSystem.EmissionModule subemitorvalue4 = transform.parent.Find ("balloon-test/balloon-yellow").GetComponent<ParticleSystem> ().emission;
		subemitorvalue4.enabled = false;

		yield return new WaitForSeconds (1f);
		transform.Find ("balloon").gameObject.SetActive (true);
		yield return new WaitForSeconds (5f);
		ParticleSpawner.ParticlePool.Despawn (transform.parent.Find ("balloon-test"));
		transform.parent.Find ("balloon-test").SetParent(ParticleSpawner.PartiplePoolRoot);
	}
}
