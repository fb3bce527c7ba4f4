/*
 * Experience pickup that pops out with a random impulse and becomes collectable after a delay. It
 * is collected when the current player comes within 3 units, or when anything else calls Collect,
 * such as PlayerActions. Collecting raises OnExperienceOrbCollected with 1 at once, spawns an
 * optional world effect and destroys the orb. The experience itself is added only at the end of a
 * UI animation that flies an icon from the orb's screen position to the HUD tracker;
 * OnExperienceOrbConsumed then reports the player's new total.
 */
using NORTEZA;
using NORTEZA.Helpers;
using NORTEZA.Helpers.TriggerEvents;
using System;
using UnityEngine;
using RogueAdventure.UI;

namespace RogueAdventure.Objects
{
	public class ExperienceOrb : MonoBehaviour, ICollectable, ITriggerEventListener
	{
		/// <summary>
		/// Both events carry an int. Collected passes the amount, 1, at pickup; Consumed passes the
		/// player's total experience after the point is added.
		/// </summary>
		public static event Action<int> OnExperienceOrbCollected;
		public static event Action<int> OnExperienceOrbConsumed;

		public GameObject collectedEffect;
		public float collectedEffectDestroyTime;

		public float timeBeforeCollectable;

		public int minExperience;
		public int maxExperience;

		public float forceMin;
		public float forceMax;
		public float randomRange;

		public GameObject experienceUIEffect;

		private bool m_IsCollectable;

		private Rigidbody m_Rigibody;


		private void Awake()
		{
			m_Rigibody = GetComponent<Rigidbody>();
		}

		void Start ()
		{
			// The subtraction below leaves only the offset (xRan, 1, zRan). For example,
			// randomRange 0.5 with rolls 0.3 and -0.2 pushes along (0.3, 1, -0.2), scaled by a
			// random force between forceMin and forceMax.
			float xRan = UnityEngine.Random.Range(-randomRange, randomRange);
			float zRan = UnityEngine.Random.Range(-randomRange, randomRange);

			m_Rigibody.AddForce((new Vector3(transform.position.x + xRan, transform.position.y + 1f, transform.position.z + zRan) - transform.position) * UnityEngine.Random.Range(forceMin, forceMax), ForceMode.Impulse);
		
			// Until SetCollectable runs after timeBeforeCollectable seconds, Update and Collect
			// both do nothing, so the orb can scatter first.
			Invoke("SetCollectable", timeBeforeCollectable);
		}
		
		void Update ()
		{
			if (!IsCollectable()) return;
			
			if (GameMaster.Instance.CurrentPlayer != null)
            {
                // This uses full 3D distance, so a height difference also counts toward the 3-unit
                // radius.
                if ((GameMaster.Instance.CurrentPlayer.transform.position - transform.position).magnitude <= 3f)
                {
                    Collect();
                }
            }
		}

		void SetCollectable ()
		{
			m_IsCollectable = true;
		}
		
		public void Collect ()
		{
			// Clearing the flag first makes any second call return early, whether from Update or
			// from PlayerActions in the same frame, so one orb is never counted twice.
			if (!m_IsCollectable) return;
			m_IsCollectable = false;

			if (experienceUIEffect != null)
			{
				// Viewport coordinates run from 0 to 1. Using the point as both anchors pins the
				// icon to the orb's spot on screen, and the Vector2 conversion drops the depth
				// value.
				Vector2 perct = Camera.main.WorldToViewportPoint(transform.position);
				GameObject go = Instantiate(experienceUIEffect);
				// The icon is parented to the HUD effects rect rather than the orb, so it survives
				// the Destroy(gameObject) below.
				go.transform.SetParent(Singleton<UIHUDCanvas>.Instance.rtEffects);
				go.transform.localScale = Vector3.one;
				var uiEffectRect = go.transform as RectTransform;

				uiEffectRect.anchorMin = perct;
				uiEffectRect.anchorMax = perct;

				// Moves the icon from the orb's viewport point to the viewport point of the HUD
				// experience tracker over 1 second. The nested call then shrinks it from 1.4 to
				// zero scale over 0.15 seconds.
				Singleton<UIAnimationHelper>.Instance.AnimateUIElementViewportPoint(uiEffectRect, perct, Camera.main.ScreenToViewportPoint(Singleton<UIHUDCanvas>.Instance.rtExperienceEffectTracker.position), 1f, () =>
				{
					Singleton<UIAnimationHelper>.Instance.AnimateUIElementScale(uiEffectRect, Vector2.one * 1.4f, Vector2.zero, 0.15f, () =>
					{
						// Experience is granted only in this callback. An orb without
						// experienceUIEffect still raises OnExperienceOrbCollected, but adds no
						// experience and does not raise OnExperienceOrbConsumed.
						GameMaster.Instance.Player.AddExperience(1);

						GameMaster.Instance.CurrentSessionAttributes.ExperienceCollected++;

						if (OnExperienceOrbConsumed != null)
						{
							OnExperienceOrbConsumed(GameMaster.Instance.Player.experience);
						}

						Destroy(uiEffectRect.gameObject);
					});
				}, false);
			}

			if (collectedEffect != null)
			{
				GameObject go = Instantiate(collectedEffect, transform.position, Quaternion.identity);
				Destroy(go, collectedEffectDestroyTime);
			}

			if (OnExperienceOrbCollected != null)
			{
				OnExperienceOrbCollected(1);
			}

			Destroy(gameObject);
		}
		
		public bool IsCollectable ()
		{
			return m_IsCollectable;
		}

		/// <summary>
		/// Both trigger callbacks are empty; pickup depends on distance checks and Collect calls
		/// instead.
		/// </summary>
		public void OnTriggerEventEnter(Collider col)
		{
		}

		public void OnTriggerEventExit(Collider col)
		{
		}
	}
}
