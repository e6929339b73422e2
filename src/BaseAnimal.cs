/*
 * Moves an object endlessly between random points inside a rectangle, driving its Animator's speed
 * and orientation parameters. Start caches the Animator and runs LiveCycle with the rectangle from
 * GetRect. Each loop picks a target through GetRandomPoint, turns toward it, and walks there at a
 * constant speed. It then idles for one to three seconds. Subclasses can override GetRect and
 * GetRandomPoint to change where the animal roams.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace game
{
    public class BaseAnimal : MonoBehaviour
    {
        public float speed = 1f / 3f;

        public float width;
        public float height;

        Animator _animator;

        protected void Start()
        {
            _animator = GetComponent<Animator>();
            StartCoroutine(LiveCycle(GetRect()));
        }

        /// <summary>
        /// The rectangle is centred on the local position at the time of the call. For width 4 and
        /// height 2 at (1,1), the corner is (-1,0) and the rectangle spans x -1 to 3 and y 0 to 2.
        /// </summary>
        protected virtual Rect GetRect()
        {
            return new Rect((Vector2) transform.localPosition - new Vector2(width, height) * 0.5f,
                new Vector2(width, height));
        }

        void SetOrientation(Vector3 from, Vector3 to)
        {
            var orientation = (Vector2) (to - from);
            orientation.Normalize();
            if (_animator != null)
            {
                // Each parameter is written only if the controller declares it. The unit direction
                // is doubled, so each value lies between -2 and 2.
                if (_animator.parameters.Any(p => p != null && p.name == "v_orientation"))
                    _animator.SetFloat("v_orientation", orientation.y * 2);
            }

            if (_animator != null)
            {
                if (_animator.parameters.Any(p => p != null && p.name == "h_orientation"))
                    _animator.SetFloat("h_orientation", orientation.x * 2);
            }
        }

        IEnumerator LiveCycle(Rect rectangle)
        {
            while (true)
            {
                var rndPos = GetRandomPoint(rectangle);
                // GetRandomPoint returns z 0, so the current depth is kept.
                rndPos.z = transform.localPosition.z;
                var startPos = transform.localPosition;
                SetOrientation(startPos, rndPos);
                _animator.SetFloat("speed", speed);
                float t = 0;
                // time is how fast t advances per second: speed divided by distance. A 2-unit trip
                // at speed 1/3 gives 1/6 per second, so the trip lasts six seconds.
                float time = speed / (startPos - rndPos).magnitude;
                for (; t < 1;)
                {
                    transform.localPosition = Vector3.Lerp(startPos, rndPos, t);
                    yield return null;
                    t += Time.deltaTime * time;
                }

                // The loop exits with the last drawn t still below 1, so the object is placed
                // exactly on the target.
                transform.localPosition = rndPos;
                _animator.SetFloat("speed", 0);
                var waitTime = Random.Range(1f, 3f);
                yield return new WaitForSeconds(waitTime);
            }
        }

        protected virtual Vector3 GetRandomPoint(Rect rectangle)
        {
            var x = Random.Range(rectangle.min.x, rectangle.max.x);
            var y = Random.Range(rectangle.min.y, rectangle.max.y);
            return new Vector3(x, y);
        }
    }
}
