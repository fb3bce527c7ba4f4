/*
 * Spawns the chosen character model under CharacterHolder and keeps its Animator for other
 * components. It also toggles the weapon, the model and player input. Awake takes the model from
 * GameMaster's active character and shows the weapon only if the player data records the inhaler.
 * SetPlayerWeaponVisibility, HideCharacter and ShowCharacter work on the current model, so they
 * need SetCharacter to have run first.
 */
using NORTEZA;
using UnityEngine;

namespace RogueAdventure {
public class PlayerCharacter : PlayerComponent {
	public Transform CharacterHolder;

	private Animator m_Anim;

	private GameObject m_CurrentCharacter;

	public Animator Anim {
		get {
			return m_Anim;
		}
	}

	protected override void Awake() {
		base.Awake();
		SetCharacter(GameMaster.Instance.ActiveCharacter);
		if (GameMaster.Instance.Player.inhalerObtained) {
			SetPlayerWeaponVisibility(true);
		} else {
			SetPlayerWeaponVisibility(false);
		}
	}

	public static event System.Action<GameObject, PlayerBaseStats> OnCharacterSet;

	/// <summary>
	/// Destroys any previous model first, so only one sits under the holder. The new model gets
	/// zero local rotation, and its Animator replaces m_Anim, which becomes null if the model has
	/// none.
	/// </summary>
	public void SetCharacter(GameObject character) {
		if (m_CurrentCharacter != null) {
			Destroy(m_CurrentCharacter);
		}
		m_CurrentCharacter = character.InstantiateToParent(CharacterHolder);
		m_CurrentCharacter.transform.localRotation = Quaternion.Euler(Vector3.zero);
		m_Anim = m_CurrentCharacter.GetComponent<Animator>();
	}

	/// <summary>
	/// When the model lacks PlayerCharacterWeapon, this logs an error and returns before
	/// PlayerAttack is told anything.
	/// </summary>
	public void SetPlayerWeaponVisibility(bool isVisible) {
		var playerWeapon = m_CurrentCharacter.GetComponent<PlayerCharacterWeapon>();
		if (playerWeapon == null) {
			Debug.LogError("Character is missing " + typeof(PlayerCharacterWeapon));
			return;
		}
		playerWeapon.weaponHolder.gameObject.SetActive(isVisible);
		GetComponent<PlayerAttack>().SetWeaponVisibility(isVisible);
	}

	public void HideCharacter() {
		m_CurrentCharacter.gameObject.SetActive(false);
	}

	public void ShowCharacter() {
		m_CurrentCharacter.gameObject.SetActive(true);
	}

	/// <summary>
	/// Velocity is zeroed so that when EnableInput turns movement back on, the player starts from
	/// rest rather than from the speed it had when input was cut.
	/// </summary>
	public void DisableInput() {
		var movement = GetComponent<PlayerMovement>();
		movement.SetVelocityToZero();
		movement.enabled = false;
		GetComponent<PlayerAttack>().enabled = false;
	}

	public void EnableInput() {
		GetComponent<PlayerMovement>().enabled = true;
		GetComponent<PlayerAttack>().enabled = true;
	}
}
}
