using UnityEngine;

public class PlayParticles : MonoBehaviour {

	public ParticleSystem Particle;
	// Update is called once per frame
	void Update () {
		// Advances by unscaled time so particles play at normal speed whatever Time.timeScale is.
		Particle.Simulate (Time.unscaledDeltaTime, true, false);
	}
}
