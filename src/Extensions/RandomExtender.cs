/*
 * Supplies random helpers: symmetric random Vector3 offsets drawn from Unity's generator, and a
 * Random() extension that picks one element of any sequence using a System.Random shared per
 * element type.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace Extensions
{
    public static class StaticRandom
    {
        public static System.Random r = new System.Random();

        public static Vector3 RandV3(Vector3 in_MaxMin)
        {
            return RandV3(in_MaxMin.x, in_MaxMin.y, in_MaxMin.z);
        }
        /// <summary>
        /// Each axis is drawn from minus to plus its limit, so limits (2, 0, 1) give x in [-2, 2],
        /// y exactly 0 and z in [-1, 1].
        /// </summary>
        public static Vector3 RandV3(float terrainItemMaxXOffset, float terrainItemMaxYOffset, float terrainItemMaxZOffset)
        {
            return new Vector3(UnityEngine.Random.Range(-terrainItemMaxXOffset, terrainItemMaxXOffset),
                UnityEngine.Random.Range(-terrainItemMaxYOffset, terrainItemMaxYOffset),
                UnityEngine.Random.Range(-terrainItemMaxZOffset, terrainItemMaxZOffset));
        }
    }

    public static class EnumerableHelper<E>
    {
        private static System.Random r;

        static EnumerableHelper()
        {
            r = new System.Random();
        }

        public static T Random<T>(IEnumerable<T> input)
        {
            // Count() and ElementAt() each enumerate the input. On an empty sequence Next(0)
            // returns 0 and ElementAt(0) throws.
            return input.ElementAt(r.Next(input.Count()));
        }
    }

    public static class EnumerableExtensions
    {
        public static T Random<T>(this IEnumerable<T> input)
        {
            return EnumerableHelper<T>.Random(input);
        }
    }
}
