/*
 * Base class for NavMeshAgent enemies: subclasses send the agent to a position and can get a
 * callback that says whether it arrived or was redirected. Awake sets a stopping distance of at
 * least 1 and turns off agent rotation, so subclasses handle facing. Helpers map a compass
 * Direction to an axis and pick one at random.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

namespace RogueAdventure {
	[RequireComponent(typeof(NavMeshAgent))]
	public class EnemyMovement : MonoBehaviour {
		protected enum Direction {
			north,
			south,
			west,
			east
		}

		protected NavMeshAgent m_Agent;

		protected virtual void Awake() {
			m_Agent = GetComponent<NavMeshAgent>();
			if(m_Agent.stoppingDistance < 1f) {
				m_Agent.stoppingDistance = 1f;
            }

			m_Agent.updateRotation = false;
		}	

		protected void MoveToPosition(Vector3 position) {
			if(m_Agent.velocity.magnitude > 0f) {
				m_Agent.velocity = Vector3.zero;
				m_Agent.Stop();
			}
			
			m_Agent.destination = position;
			m_Agent.Resume();
		}

		protected void MoveToPosition(Vector3 position, Action<bool> callback) {
			if (m_Agent.velocity.magnitude > 0f) {
				m_Agent.Stop();
            }

			m_Agent.destination = position;
			m_Agent.Resume();
				
			StartCoroutine(DestinationReached(callback));
		}

		/// <summary>
		/// Polls each frame until the enemy is within stoppingDistance or the destination differs
		/// from the one captured at start. The callback gets true on arrival and false on
		/// redirection, and must not be null.
		/// </summary>
		private IEnumerator DestinationReached(Action<bool> callback = null) {
			Vector3 destination = m_Agent.destination;
			while(Vector3.Distance(transform.position, m_Agent.destination) >= m_Agent.stoppingDistance && !IsDestinationChanged(destination)) {
				yield return null;
			}

			Debug.Log("Destination completed: " + m_Agent.remainingDistance + " " + m_Agent.stoppingDistance + " Destination: " + m_Agent.destination);

			if (IsDestinationChanged(destination))
				callback(false);
			else
				callback(true);
		}

		private bool IsDestinationChanged(Vector3 destination) {
			if(m_Agent.destination != destination) {
				return true;
            }
			else {
				return false;
            }
		}

		protected Vector3 DirectionToVector (Direction direction) {
			switch(direction) {
				case Direction.north:
					return Vector3.forward;
				case Direction.south:
					return Vector3.back;
				case Direction.west:
					return Vector3.right;
				case Direction.east:
					return Vector3.left;
			}
			return Vector3.zero;
		}
		
		protected Direction GetRandomDirection() {
			Array values = Enum.GetValues(typeof(Direction));
			// Integer Random.Range excludes the upper bound, so all four values are equally
			// likely.
			return (Direction)values.GetValue(Random.Range(0, values.Length));
		}
	}
}
