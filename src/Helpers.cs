using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts
{
    public static class Helpers
    {
        /// <summary>
        /// Waits the given seconds of game time, then calls the method. Run it with StartCoroutine.
        /// </summary>
        public static IEnumerator CallThisMethodInSeconds(Action method, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            method();
        }

        public static IEnumerator CallThisMethodInSeconds<T>(Action<T> method, float seconds, T argument)
        {
            yield return new WaitForSeconds(seconds);
            method(argument);
        }

        /// <summary>
        /// Waits the given number of frames, then calls the method.
        /// </summary>
        public static IEnumerator CallThisMethodInFrames(Action method, int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                yield return null;
            }
            method();
        }

        /// <summary>
        /// The localisation term of a diorama's title card.
        /// </summary>
        public static string GetTaleNameFor(DioramaType type)
        {
            switch (type)
            {
                case DioramaType.Alchemist:
                    return "The Alchemist's Tale";
                case DioramaType.Athlete:
                    return "The Athlete's Tale";
                case DioramaType.Jailer:
                    return "The Jailer's Tale";
                case DioramaType.Journalist:
                    return "The Journalist's Tale";
                case DioramaType.Preventer:
                    return "The Preventer's Tale";
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// Count values spread evenly from 'from' to 'to', both ends included; a single value sits
        /// in the middle.
        /// </summary>
        public static List<float> EvenSpacing(float from, float to, int count)
        {
            List<float> values = new List<float>();
            if (count == 1)
            {
                values.Add((from + to) / 2f);
                return values;
            }
            for (int i = 0; i < count; i++)
            {
                values.Add(from + (to - from) * i / (count - 1));
            }
            return values;
        }

        const int SentinelLimit = 10000;
        static int sentinelFrame = -1;
        static int sentinelCount;

        /// <summary>
        /// Loop guard: a loop that calls this more than SentinelLimit times in one frame is
        /// taken to be endless and is stopped with an exception.
        /// </summary>
        public static void DoSentinel()
        {
            if (sentinelFrame != Time.frameCount)
            {
                sentinelFrame = Time.frameCount;
                sentinelCount = 0;
            }
            sentinelCount++;
            if (sentinelCount > SentinelLimit)
            {
                throw new InvalidOperationException("Sentinel tripped: a loop ran more than " + SentinelLimit + " times in one frame.");
            }
        }

        /// <summary>
        /// A sine wave moved into the range 0..1.
        /// </summary>
        public static float Sin01(float t)
        {
            return (Mathf.Sin(t) + 1f) / 2f;
        }
    }
}
