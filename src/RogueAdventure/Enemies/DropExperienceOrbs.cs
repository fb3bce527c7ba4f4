/*
 * On start, spawns a random number of experience orbs at this object's position, one every 0.1
 * seconds, and then destroys this object.
 */
using System.Collections;
using UnityEngine;

namespace RogueAdventure.Enemies
{
    public class DropExperienceOrbs : MonoBehaviour
    {
        public GameObject experienceOrb;

        public int minOrbs;
        public int maxOrbs;

        // Use this for initialization
        void Start () 
        {
            StartCoroutine(DropOrbs());
        }

        IEnumerator DropOrbs()
        {
            // The int overload of Random.Range excludes the upper bound, so minOrbs 2 and maxOrbs
            // 5 gives 2 to 4 orbs.
            int randomOrbs = Random.Range(minOrbs, maxOrbs);
            for (int i = 0; i < randomOrbs; i++)
            {
                Instantiate(experienceOrb, transform.position, Quaternion.identity);
                yield return new WaitForSeconds(0.1f);
            }

            Destroy (gameObject);
        }
    }
}
