/*
 * Applies damage and healing to the health stored in GameMaster's session attributes. Results go
 * out through static events for global listeners and through instance events for components on the
 * same player. A hit is ignored during the cooldown after a hit, when health is already zero or
 * below, or while rocksolid is set. A pending vaccination absorbs one hit instead of it landing.
 * Update counts the cooldown down each frame.
 */
using System;
using RogueAdventure.UI;
using NORTEZA.Helpers;
using UnityEngine;

namespace RogueAdventure {
public class PlayerHealth : PlayerComponent, IDamageable {
	public float cooldownBetweenDamage;
	private float m_CurrentCooldown;
	private PlayerMovement m_Movement;
	private bool m_CardVaccination;
	private bool m_CardRocksolid;

	/// <summary>
	/// True while the countdown started by the last hit is still positive.
	/// </summary>
	private bool m_IsOnCooldown {
		get { return m_CurrentCooldown >0f; }
	}

	public static event System.Action<int> OnPlayerHealthChanged;

	public static event System.Action OnPlayerDeath;

	public static event System.Action OnPlayerTakeDamage;

	public static event System.Action<int> OnPlayerHealthIncreased;

	public static event System.Action<int> OnPlayerHealthDecreased;

	public event System.Action OnDeath;

	public event System.Action OnTakeDamage;

	public event System.Action OnVaccinationDepleted;

	protected override void Awake() {
		base.Awake();

		m_Movement = GetComponent<PlayerMovement>();
	}

	private void Update() {
		if (m_CurrentCooldown > 0f) {
			m_CurrentCooldown -= Time.deltaTime;
		}
	}

	/// <summary>
	/// Reduces the player´s health by the given amount
	/// </summary>
	/// <param name="amount">The amount of damage to deal</param>
	public void TakeDamage(int amount) {
		if (m_IsOnCooldown) {
			return;
		}
		if (GameMaster.Instance.CurrentSessionAttributes.CurrentHealth <= 0) {
			return;
		}
		// The vaccination is spent on the first hit that passes the checks above. It still starts
		// the cooldown, so further hits in that window are ignored.
		if (m_CardVaccination) {
			m_CardVaccination = false;
			m_CurrentCooldown = cooldownBetweenDamage;
			if (OnVaccinationDepleted != null) {
				OnVaccinationDepleted();
			}
			return;
		}
		
		// Rocksolid blocks damage without starting a cooldown, and it stays on until
		// SetRocksolid(false) is called.
		if (m_CardRocksolid) {
			return;
		}

		GameMaster.Instance.CurrentSessionAttributes.CurrentHealth -= amount;
		if (OnPlayerHealthDecreased != null) {
			OnPlayerHealthDecreased(GameMaster.Instance.CurrentSessionAttributes.CurrentHealth);
		}
		// Each landed hit freezes movement for 0.1 seconds.
		m_Movement.LockMovement(0.1f);

		// No cooldown is set on death, because later hits already stop at the health check above.
		// This branch needs the character to have an Animator.
		if (GameMaster.Instance.CurrentSessionAttributes.CurrentHealth <= 0) {
			var character = GetComponent<PlayerCharacter>();
			character.DisableInput();
			character.Anim.SetTrigger("dead");

			if (OnPlayerDeath != null) {
				OnPlayerDeath();
			}
			if (OnDeath != null) {
				OnDeath();
			}
		} else {
			m_CurrentCooldown = cooldownBetweenDamage;
			if (OnTakeDamage != null) {
				OnTakeDamage();
			}
			if (OnPlayerTakeDamage != null) {
				OnPlayerTakeDamage();
			}
		}
	}

	/// <summary>
	/// Increases the player´s health by the given amount
	/// </summary>
	/// <param name="amount">The amount of health to add</param>
	public void AddHealth(int amount) {
		// No upper limit is applied here, and listeners receive the raised total rather than the
		// amount added.
		GameMaster.Instance.CurrentSessionAttributes.CurrentHealth += amount;
		if (OnPlayerHealthIncreased != null) {
			OnPlayerHealthIncreased(GameMaster.Instance.CurrentSessionAttributes.CurrentHealth);
		}
	}

	public void AddVaccination() {
		m_CardVaccination = true;
	}

	public void SetRocksolid(bool isRocksolid) {
		m_CardRocksolid = isRocksolid;
	}

	/// <summary>
	/// Sends the current health to the HUD when it loads, so its display starts in sync.
	/// </summary>
	protected override void DoHandleHUDLoaded() {
		Singleton<UIHUDCanvas>.Instance.InitHealth(GameMaster.Instance.CurrentSessionAttributes.CurrentHealth);
	}
}
}
