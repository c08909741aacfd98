// Stand-in for UnityEngine.Random: a xorshift128 generator whose state can be saved and restored.
using System;

namespace UnityEngine
{
    public static class Random
    {
        [Serializable]
        public struct State
        {
            internal uint s0, s1, s2, s3;
        }

        static State current = seeded(Environment.TickCount);

        static State seeded(int seed)
        {
            // The seed is spread over the four words as in a plain linear congruential start.
            State s = new State();
            s.s0 = (uint)seed;
            s.s1 = s.s0 * 1812433253u + 1;
            s.s2 = s.s1 * 1812433253u + 1;
            s.s3 = s.s2 * 1812433253u + 1;
            return s;
        }

        public static State state { get { return current; } set { current = value; } }

        public static void InitState(int seed)
        {
            current = seeded(seed);
        }

        static uint next()
        {
            uint t = current.s0 ^ (current.s0 << 11);
            current.s0 = current.s1;
            current.s1 = current.s2;
            current.s2 = current.s3;
            current.s3 = current.s3 ^ (current.s3 >> 19) ^ t ^ (t >> 8);
            return current.s3;
        }

        // Both ends included, as in Unity.
        public static float value => (next() & 0x7FFFFF) / (float)0x7FFFFF;

        public static int Range(int min, int max) => max <= min ? min : min + (int)(next() % (uint)(max - min));

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = value * 2 * Mathf.PI;
                float radius = (float)Math.Sqrt(value);
                return new Vector2((float)Math.Cos(angle) * radius, (float)Math.Sin(angle) * radius);
            }
        }
    }
}
