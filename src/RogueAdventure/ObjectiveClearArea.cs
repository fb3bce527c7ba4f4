/*
 * Opens the scene's Door once every Enemy-tagged object found in Awake has died, or at once if
 * none is found. It is not an Objective and raises no event.
 */
using RogueAdventure.Objects;
using UnityEngine;

namespace RogueAdventure
{
    public class ObjectiveClearArea : MonoBehaviour
    {
        int m_Objectives;

        void Awake()
        {
            GameObject[] objects = GameObject.FindGameObjectsWithTag("Enemy");

            for (int i = 0; i < objects.Length; i++)
            {
                if(objects[i].tag != "Player")
                {
                    // Each Enemy-tagged object must carry an IDamageable, because the result is
                    // used without a null check.
                    IDamageable damageable = objects[i].GetComponent(typeof(IDamageable)) as IDamageable;
                    damageable.OnDeath += OnObjectiveDied;

                    m_Objectives++;
                }
            }

            Debug.Log("Objectives found: " + m_Objectives);

            if(m_Objectives <= 0)
            {
                (FindObjectOfType(typeof(Door))as Door).Open();
            }
        }

        void OnObjectiveDied()
        {
            m_Objectives--;

            // The door opens on the death that brings the count to zero.
            if(m_Objectives <= 0)
            {
                (FindObjectOfType(typeof(Door)) as Door).Open();
            }
        }
    }
}
