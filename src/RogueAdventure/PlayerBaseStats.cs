/*
 * Holds the player's base values for movement speed, recharge time, attack speed, starting health,
 * power capacity, projectile range and projectile damage. The values are set in the Unity
 * inspector through serialized private fields. Each one is exposed as a read-write property that
 * passes values through with no checks or clamping.
 */
using UnityEngine;

namespace RogueAdventure {
public class PlayerBaseStats : MonoBehaviour {
	[SerializeField]
	[Header("Movement&Attacking")]
	private float m_MovementSpeed;

	[SerializeField]
	private float m_RechargeTime;

	[SerializeField]
	private float m_AttackSpeed;

	[SerializeField]
	[Header("Health&Power")]
	private int m_StartHealth;

	[SerializeField]
	private int m_PowerCapacity;

	/// <summary>
	/// Header comes before SerializeField here, and attribute order has no effect, so this field
	/// also shows in the inspector under its own heading.
	/// </summary>
	[Header("Projectiles")]
	[SerializeField]
	private int m_ProjectileRange;

	[SerializeField]
	private int m_ProjectileDamage;

	public float MovementSpeed {
		get {
			return m_MovementSpeed;
		}
		set {
			m_MovementSpeed = value;
		}
	}

	public float RechargeTime {
		get {
			return m_RechargeTime;
		}
		set {
			m_RechargeTime = value;
		}
	}

	public float AttackSpeed {
		get {
			return m_AttackSpeed;
		}
		set {
			m_AttackSpeed = value;
		}
	}

	public int StartHealth {
		get {
			return m_StartHealth;
		}
		set {
			m_StartHealth = value;
		}
	}

	public int PowerCapacity {
		get {
			return m_PowerCapacity;
		}
		set {
			m_PowerCapacity = value;
		}
	}

	public int ProjectileRange {
		get {
			return m_ProjectileRange;
		}
		set {
			m_ProjectileRange = value;
		}
	}

	public int ProjectileDamage {
		get {
			return m_ProjectileDamage;
		}
		set {
			m_ProjectileDamage = value;
		}
	}
}
}
