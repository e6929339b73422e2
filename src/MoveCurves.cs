/*
 * Static coroutines that move a transform to a target at a constant ground speed, along either an
 * arched path or a straight line. Callers run them with StartCoroutine or yield them. Both end by
 * snapping the object onto the target.
 */
using System.Collections;
using UnityEngine;

namespace game
{
    public class MoveCurves : MonoBehaviour
    {
        public static IEnumerator Parabola(Transform obj, Vector3 endPosition, float speed)
        {
            var horizontal = endPosition - obj.position;
            Vector3 vertical = new Vector3(0, 0.8120834f, -0.5835414f);
            // The arch direction is fixed and scaled by the travel distance, so longer hops arch
            // higher.
            vertical *= horizontal.magnitude;

            Vector3 startPosition = obj.position;
            // For a distance of 6 at speed 3, fullTime is 2 seconds and t grows by deltaTime/2
            // each frame.
            float fullTime = horizontal.magnitude / speed;
            for (float t = 0; t < 1; t += Time.deltaTime / fullTime)
            {
                // y is 0 at t = 0 and t = 1 and peaks at 0.25 at t = 0.5, so the highest offset is
                // a quarter of the scaled arch vector.
                float y = -(t - 0.5f) * (t - 0.5f) + 0.25f;
                obj.position = startPosition + horizontal * t + vertical * y;
                yield return null;
            }

            obj.position = startPosition + horizontal;
        }

        public static IEnumerator Line(Transform obj, Vector3 endPosition, float speed)
        {
            var horizontal = endPosition - obj.position;

            Vector3 startPosition = obj.position;
            float fullTime = horizontal.magnitude / speed;
            for (float t = 0; t < 1;)
            {
                // t advances before the move, so unlike Parabola the first frame already moves the
                // object.
                t += Time.deltaTime / fullTime;
                obj.position = startPosition + horizontal * t;
                yield return null;
            }

            obj.position = startPosition + horizontal;
        }
    }
}
