/*
 * Plays the player's feedback. On each PlayerAttack.OnAttack it replays a particle effect under
 * AttackTransform and plays a random attack clip. On the sibling PlayerHealth's OnTakeDamage it
 * plays a random hurt clip, flashes a material and fires one of two damage animation triggers.
 * Subscriptions follow enable and disable, and Start creates the attack effect from the
 * AttackEffect prefab.
 */
using System;
using System.Collections;
using NORTEZA;
using UnityEngine;

namespace RogueAdventure {
public class PlayerEffects : PlayerComponent {
	[Header("AttackEffects")]
	public Transform AttackTransform;
	public GameObject AttackEffect;
	private ParticleSystem m_ActiveAttackEffect;
	public AudioClip[] AttackAudio;
	public AudioSource AttackAudioSource;

	[Space(5f)]
	[Header("TakeDamageEffects")]
	public Transform TakeDamageTransform;
	public GameObject TakeDamageEffect;
	private ParticleSystem m_ActiveTakeDamageEffect;
	public AudioClip[] TakeDamageAudio;
	public AudioSource TakeDamageAudioSource;

	[Space(5f)]
	[Header("FlashOnHit")]
	public Material materialToFlash;
	public float timeBetweenFlashes;
	public int timesToFlash;

	private PlayerCharacter m_playerCharacter;

	protected override void Awake() {
		base.Awake();

		m_playerCharacter = GetComponent<PlayerCharacter>();
	}

	private void Start() {
		ChangeAttackEffect(AttackEffect);
	}

	protected override void OnEnable() {
		base.OnEnable();
		PlayerAttack.OnAttack += HandleOnAttack;
		// Needs a PlayerHealth on the same object, because the event is reached through the
		// GetComponent result.
		GetComponent<PlayerHealth>().OnTakeDamage += HandleOnTakeDamage;
	}

	protected override void OnDisable() {
		base.OnDisable();
		PlayerAttack.OnAttack -= HandleOnAttack;
		GetComponent<PlayerHealth>().OnTakeDamage -= HandleOnTakeDamage;
	}

	/// <summary>
	/// Replaces the spawned effect and places it half a unit ahead along the holder's local z. The
	/// prefab must carry a ParticleSystem.
	/// </summary>
	public void ChangeAttackEffect(GameObject effect) {
		if (m_ActiveAttackEffect != null) {
			Destroy(m_ActiveAttackEffect.gameObject);
		}
		m_ActiveAttackEffect = effect.InstantiateToParent(AttackTransform).GetComponent<ParticleSystem>();
		m_ActiveAttackEffect.transform.localPosition = new Vector3(0f, 0f, 0.5f);
	}

	private void HandleOnAttack() {
		if (m_ActiveAttackEffect != null) {
			m_ActiveAttackEffect.Play();
		}
		if (AttackAudioSource != null && AttackAudio.Length > 0) {
			AttackAudioSource.PlayOneShot(AttackAudio.GetRandom());
		}
	}

	private void HandleOnTakeDamage() {
		if (TakeDamageAudioSource != null && TakeDamageAudio.Length > 0) {
			TakeDamageAudioSource.PlayOneShot(TakeDamageAudio.GetRandom());
		}
		if (materialToFlash != null) {
			StartCoroutine(FlashOnHit());
		}

		if (m_playerCharacter.Anim != null) {
			// The integer overload of Random.Range excludes its upper bound, so the trigger is
			// take_damage_01 or take_damage_02.
			m_playerCharacter.Anim.SetTrigger("take_damage_0" + UnityEngine.Random.Range(1, 3));
		}
	}

	/// <summary>
	/// Blinks by clearing and restoring the main texture timesToFlash times, with each half lasting
	/// timeBetweenFlashes, so 3 flashes at 0.1 take 0.6 seconds. The last assignment also restores
	/// the texture when timesToFlash is zero or below.
	/// </summary>
	private IEnumerator FlashOnHit() {
		Texture tex = materialToFlash.mainTexture;
		for (int i = 0; i < timesToFlash; ++i) {
			materialToFlash.mainTexture = null;
			yield return new WaitForSeconds(timeBetweenFlashes);
			materialToFlash.mainTexture = tex;
			yield return new WaitForSeconds(timeBetweenFlashes);
		}
		materialToFlash.mainTexture = tex;
	}
}
}
