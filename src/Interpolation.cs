/*
 * Each frame adds the elapsed time to the current segment's clock and lerps between that segment's
 * two points, with the segment's duration being its length divided by its speed. Time past a
 * segment's end carries into the next ones until the last point is reached, where isActiv turns
 * off.
 */
using UnityEngine;

namespace game
{
    /// <summary>
    /// Runs a position through the given points, segment i at speeds[i] units per second; the
    /// owner reads CurentPosition and CurentSpeed while isActiv.
    /// </summary>
    public class Interpolation : MonoBehaviour
    {
        private Vector3[] _points;
        private float[] _speeds;
        private int _segment;
        private float _segmentTime;

        public bool isActiv { get; private set; }
        public Vector3 CurentPosition { get; private set; }
        public Vector3 CurentSpeed { get; private set; }

        public void StartInterpolating(Vector3[] points, float[] speeds)
        {
            _points = points;
            _speeds = speeds;
            _segment = 0;
            _segmentTime = 0;
            CurentPosition = points[0];
            // With a single point there is no segment, so only the position is set.
            isActiv = points.Length > 1;
        }

        private void Update()
        {
            if (!isActiv)
                return;
            _segmentTime += Time.deltaTime;
            // Leftover time runs on into the next segment.
            while (_segment < _points.Length - 1)
            {
                Vector3 from = _points[_segment];
                Vector3 to = _points[_segment + 1];
                // For example, from (0,0,0) to (4,0,0) at speed 2 takes 2 s, so at 0.5 s the
                // factor is 0.25, giving (1,0,0).
                float duration = Vector3.Distance(from, to) / _speeds[_segment];
                if (_segmentTime < duration)
                {
                    CurentPosition = Vector3.Lerp(from, to, _segmentTime / duration);
                    CurentSpeed = (to - from).normalized * _speeds[_segment];
                    return;
                }

                _segmentTime -= duration;
                _segment++;
            }

            // This is reached only once every segment's time is used up, and it snaps to the exact
            // end point.
            CurentPosition = _points[_points.Length - 1];
            isActiv = false;
        }
    }
}
