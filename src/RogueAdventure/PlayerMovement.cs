/*
 * Moves the player with a CharacterController using acceleration and friction. Each frame, four
 * Rewired buttons build a direction and the model turns smoothly toward it. Velocity then
 * accelerates toward the session speed plus movementIncrease and loses speed to friction. Gravity
 * is added when a short downward ray finds no ground. LockMovement pauses all of this, including
 * gravity, for a time that grows if it is called again while locked.
 */
using System;
using System.Collections;
using UnityEngine;

namespace RogueAdventure {
public class PlayerMovement : PlayerComponent {
	public float movementIncrease;
	public Transform characterTrans;
	public Transform projectileTransRotator;

	public float characterTransForwardLerpSpeed;

	public float acceleration = 10f;

	public float deceleration = 15f;

	public float friction = 6f;

	private CharacterController m_CharacterController;

	private Vector3 m_Direction;

	private Vector3 m_Velocity;

	private bool m_IsLocked;

	private float m_CurrentLockedTime;

	private Vector3 m_CharacterTransForwardTarget;

	public event System.Action OnMove;

	protected override void Awake() {
		base.Awake();

		m_CharacterController = GetComponent<CharacterController>();
		// Forces the spawn height to 1.18 on y.
		transform.position = new Vector3(transform.position.x, 1.18f, transform.position.z);
	}

	public void SetDirection(Vector3 direction) {
		m_Direction = direction;
	}

	protected override void DoUpdate() {
		if (transform.position.y > 0f) {
			Vector3 pos = transform.position;
			pos.Set(transform.position.x, 0f, transform.position.z);
		}

		if (m_IsLocked) {
			return;
		}

		// Vector2.zero converts implicitly to a zero Vector3.
		m_Direction = Vector2.zero;

		// Buttons map to world axes turned a quarter turn, so forward input moves along -x. Each
		// pressed button fires OnMove, so holding two buttons fires it twice in one frame.
		if (m_Player.GetButton("Move Forward")) {
			m_Direction += Vector3.left;
			m_CharacterTransForwardTarget = Vector3.forward;
			if (OnMove != null) {
				OnMove();
			}
		}
		if (m_Player.GetButton("Move Backward")) {
			m_Direction += Vector3.right;
			m_CharacterTransForwardTarget = Vector3.back;
			if (OnMove != null) {
				OnMove();
			}
		}
		if (m_Player.GetButton("Move Right")) {
			m_Direction += Vector3.forward;
			m_CharacterTransForwardTarget = Vector3.right;
			if (OnMove != null) {
				OnMove();
			}
		}
		if (m_Player.GetButton("Move Left")) {
			m_Direction += Vector3.back;
			m_CharacterTransForwardTarget = Vector3.left;
			if (OnMove != null) {
				OnMove();
			}
		}

		// With input, the facing is the direction turned 90 degrees about y: for example, (-1,0,0)
		// from Move Forward gives (0,0,1). Without input, the last facing is kept.
		if (m_Direction != Vector3.zero) {
			m_CharacterTransForwardTarget = new Vector3(m_Direction.z, 0, -m_Direction.x).normalized;
		}
		if (m_CharacterTransForwardTarget != Vector3.zero) {
			characterTrans.rotation = Quaternion.Lerp(characterTrans.rotation, Quaternion.LookRotation(m_CharacterTransForwardTarget, Vector3.up), characterTransForwardLerpSpeed * Time.deltaTime);
			// The projectile rotator snaps to the facing at once, while the model only lerps
			// toward it.
			projectileTransRotator.rotation = Quaternion.LookRotation(m_CharacterTransForwardTarget, Vector3.up);
		}
		
		Move();

		if (IsPlayerInAir()) {
			m_Velocity.y -= 9.81f * Time.deltaTime;
		} else {
			m_Velocity.y = 0;
		}

		m_CharacterController.Move(m_Velocity * Time.deltaTime);
	}

	/// <summary>
	/// A call made while locked adds time to the running countdown instead of starting a second
	/// coroutine.
	/// </summary>
	public void LockMovement(float time) {
		if (m_IsLocked) {
			m_CurrentLockedTime += time;
			return;
		}
		StartCoroutine(DoLockMovement(time));
	}

	public void SetVelocityToZero() {
		m_Velocity = Vector3.zero;
	}

	private IEnumerator DoLockMovement(float time) {
		m_CurrentLockedTime = time;
		m_IsLocked = true;
		while (m_CurrentLockedTime > 0) {
			m_CurrentLockedTime -= Time.deltaTime;
			yield return null;
		}
		m_IsLocked = false;
	}

	private void Move() {
		// Normalizing keeps diagonal input as fast as straight input, and zero input stays zero,
		// so wishSpeed is either 0 or the full speed.
		Vector3 wishDir = new Vector3(m_Direction.x, 0f, m_Direction.z);
		wishDir = transform.TransformDirection(wishDir);
		wishDir.Normalize();

		float wishSpeed = wishDir.magnitude;
		wishSpeed *= GameMaster.Instance.CurrentSessionAttributes.MovementSpeed + movementIncrease;

		Accelerate(wishDir, wishSpeed, acceleration);
		ApplyFriction(1.0f);
	}

	private bool IsPlayerInAir() {
		if (Physics.Raycast(new Ray(transform.position + (Vector3.up*0.5f), Vector3.down), 0.5f)) {
			return false;
		} else {
			return true;
		}
	}

	/// <summary>
	/// Adds speed along the direction only up to wishSpeed, leaving vertical velocity alone. For
	/// example, with wishSpeed 5, a current speed of 4 and accel*dt*wishSpeed of 2.5, only 1 is
	/// added.
	/// </summary>
	private void Accelerate(Vector3 direction, float wishSpeed, float accel) {
		float currentSpeed = Vector3.Dot(m_Velocity, direction);
		float addSpeed = wishSpeed - currentSpeed;
		if (addSpeed <= 0) {
			return;
		}

		float accelSpeed = accel * Time.deltaTime * wishSpeed;
		if (accelSpeed > addSpeed) {
			accelSpeed = addSpeed;
		}

		m_Velocity.x += accelSpeed * direction.x;
		m_Velocity.z += accelSpeed * direction.z;
	}

	/// <summary>
	/// Scales horizontal velocity by (speed - drop) / speed. With speed 4, acceleration 10,
	/// friction 6 and dt 0.02, the drop is 1.2, so velocity is multiplied by 0.7. A zero speed
	/// leads to 0 or to a NaN that is turned into 0.
	/// </summary>
	private void ApplyFriction(float frictionMultiplier) {
		float x = float.IsNaN(m_Velocity.x) ? 0.0f : m_Velocity.x;
		float y = float.IsNaN(m_Velocity.y) ? 0.0f : m_Velocity.y;
		float z = float.IsNaN(m_Velocity.z) ? 0.0f : m_Velocity.z;
		Vector3 vel = new Vector3(x, y, z);

		vel.y = 0.0f;

		float speed = vel.magnitude;

		// Below the deceleration threshold, acceleration sets the drop, so slow movement still
		// comes to a stop quickly.
		float control = speed < deceleration ? acceleration : speed;
		float drop = control * frictionMultiplier * friction * Time.deltaTime;

		float newSpeed = speed - drop;
		if (newSpeed < 0) {
			newSpeed = 0;
		} else {
			newSpeed /= speed;
		}

		if (float.IsNaN(newSpeed)) {
			newSpeed = 0;
		}

		m_Velocity.x *= newSpeed;
		m_Velocity.z *= newSpeed;

	}
}
}
