/*
 * Plays pooled one-shot particle effects for losses, shape hits and diamond pickups. Awake caches
 * each pooled object's GameObject, Transform and ParticleSystem in a ParticlesValues record, so
 * later plays need no GetComponent lookups. Each Play method looks for a system that is no longer
 * alive, moves it to the given position and plays it; if none is found, it deactivates the whole
 * pool and reuses the first entry. Each pool array must hold at least one object.
 */
using UnityEngine;

public class Particles_Manager : MonoBehaviour {

    [Header("Values")]
	public GameObject[] LoseParticles;
	public GameObject[] ShapeParticles;
	public GameObject[] DiamondParticles;

	private ParticlesValues[] LoseParticlesValues;
	private ParticlesValues[] ShapeParticlesValues;
	private ParticlesValues[] DiamondParticleValues;

	/// <summary>
	/// The caches must be built here, before any Play call indexes the arrays.
	/// </summary>
	void Awake ()
	{
		InitializeParticlesValues ();
	}

	private void InitializeParticlesValues ()
	{
		LoseParticlesValues = new ParticlesValues[LoseParticles.Length];
		ShapeParticlesValues = new ParticlesValues[ShapeParticles.Length];
		DiamondParticleValues = new ParticlesValues[DiamondParticles.Length];

		for (int i = 0; i < LoseParticles.Length; i++) {

			ParticlesValues thisValues = new ParticlesValues ();
			thisValues.thisGO = LoseParticles [i];
			thisValues.thisTransform = LoseParticles [i].transform;
			thisValues.thisParticle = LoseParticles [i].GetComponent<ParticleSystem> ();

			LoseParticlesValues [i] = thisValues;

		}

		for (int i = 0; i < ShapeParticles.Length; i++) {
			ParticlesValues thisValues = new ParticlesValues ();
			thisValues.thisGO = ShapeParticles [i];
			thisValues.thisTransform = ShapeParticles [i].transform;
			thisValues.thisParticle = ShapeParticles [i].GetComponent<ParticleSystem> ();

			ShapeParticlesValues [i] = thisValues;
		}

		for (int i = 0; i < DiamondParticles.Length; i++) {
			ParticlesValues thisValues = new ParticlesValues ();
			thisValues.thisGO = DiamondParticles [i];
			thisValues.thisTransform = DiamondParticles [i].transform;
			thisValues.thisParticle = DiamondParticles [i].GetComponent<ParticleSystem> ();

			DiamondParticleValues [i] = thisValues;
		}

	}

	public void PlayLoseParticle (Vector3 position)
	{
		bool noIdleSlot = true;

		// Makes five random picks rather than a full scan, so a busy pool can miss an idle system
		// and fall through to the reset below.
		for (int j = 0; j < 5; j++) {

			int i = Random.Range (0, LoseParticlesValues.Length);

			if (!LoseParticlesValues [i].thisParticle.IsAlive ()) {

				LoseParticlesValues [i].thisGO.SetActive (true);

				LoseParticlesValues [i].thisTransform.position = position;

				LoseParticlesValues [i].thisParticle.Play ();

				noIdleSlot = false;

				break;

			}
		}

		if (noIdleSlot) {

			// Deactivating the whole pool cuts off any effects still playing before slot 0 is
			// reused.
			for (int i = 0; i < LoseParticlesValues.Length; i++) {
				LoseParticlesValues [i].thisGO.SetActive (false);
			}

			LoseParticlesValues [0].thisGO.SetActive (true);

			LoseParticlesValues [0].thisTransform.position = position;

			LoseParticlesValues [0].thisParticle.Play ();

		}
	}

	public void PlayShapeParticle (Vector3 position, Color32 color)
	{
		bool noIdleSlot = true;

		for (int j = 0; j < 5; j++) {

			int i = Random.Range (0, ShapeParticlesValues.Length);

			if (!ShapeParticlesValues [i].thisParticle.IsAlive ()) {
				
				// The colour is set before Play so the burst starts in the requested colour.
				ShapeParticlesValues [i].thisParticle.startColor = color;

				ShapeParticlesValues [i].thisGO.SetActive (true);

				ShapeParticlesValues [i].thisTransform.position = position;

				ShapeParticlesValues [i].thisParticle.Play ();

				noIdleSlot = false;

				break;

			}
		}

		if (noIdleSlot) {

			for (int i = 0; i < ShapeParticlesValues.Length; i++) {
				ShapeParticlesValues [i].thisGO.SetActive (false);
			}

			ShapeParticlesValues [0].thisParticle.startColor = color;

			ShapeParticlesValues [0].thisGO.SetActive (true);

			ShapeParticlesValues [0].thisTransform.position = position;

			ShapeParticlesValues [0].thisParticle.Play ();

		}
	}

	public void PlayDiamondParticle (Vector3 position)
	{
		bool noIdleSlot = true;

		// Unlike the other pools, this one is scanned in order, so the first idle slot is always
		// found.
		for (int i = 0; i < DiamondParticleValues.Length; i++) {

			if (!DiamondParticleValues [i].thisParticle.IsAlive ()) {

				DiamondParticleValues [i].thisGO.SetActive (true);

				DiamondParticleValues [i].thisTransform.position = position;

				DiamondParticleValues [i].thisParticle.Play ();

				noIdleSlot = false;

				break;

			}
		}

		if (noIdleSlot) {

			for (int i = 0; i < DiamondParticleValues.Length; i++) {
				DiamondParticleValues [i].thisGO.SetActive (false);
			}

			DiamondParticleValues [0].thisGO.SetActive (true);

			DiamondParticleValues [0].thisTransform.position = position;

			DiamondParticleValues [0].thisParticle.Play ();

		}
	}

}

/// <summary>
/// Holds one pooled particle object and its cached Transform and ParticleSystem.
/// </summary>
public class ParticlesValues
{
	public GameObject thisGO;
	public Transform thisTransform;
	public ParticleSystem thisParticle;
}
