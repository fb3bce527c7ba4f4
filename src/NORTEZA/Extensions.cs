/*
 * Small helpers over Unity's Object and Random: random picks from arrays and lists, an in-place
 * shuffle, and a one-shot sound player that spawns a copy of an audio prefab and destroys it once
 * the clip has played.
 */
using System.Collections.Generic;
using UnityEngine;

namespace NORTEZA
{
    public static class Extensions
    {
        public static GameObject InstantiateToParent(this GameObject prefab, Transform parent)
        {
            return Object.Instantiate(prefab, parent);
        }

        public static T GetRandom<T>(this T[] array)
        {
            // Integer Random.Range excludes its max, so the index runs from 0 to Length - 1; an
            // empty array gives index 0 and the read throws.
            return array[Random.Range(0, array.Length)];
        }

        public static T PickRandom<T>(this List<T> list)
        {
            return list[Random.Range(0, list.Count)];
        }

        public static void Shuffle<T>(this List<T> list)
        {
            // Fisher-Yates: j ranges over 0..i inclusive, so each element is equally likely to
            // land at position i.
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                T item = list[i];
                list[i] = list[j];
                list[j] = item;
            }
        }

        public static void PlayAudio(this AudioClip[] clips, GameObject audioSourcePrefab, Transform transform)
        {
            if (clips == null || clips.Length == 0)
            {
                return;
            }

            AudioClip clip = clips.GetRandom();
            GameObject copy = Object.Instantiate(audioSourcePrefab, transform.position, Quaternion.identity);
            AudioSource source = copy.GetComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Object.Destroy(copy, clip.length);
        }
    }
}
