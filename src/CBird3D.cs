/*
 * Flies an object across the screen on random curved passes, each running from one point just
 * outside the camera view to another. Start finds the visible world rectangle, grown by
 * SaveDistanse on every side. GenerateRandomPass picks two points on that rectangle's border and a
 * midpoint pushed sideways, and hands the three points to the Interpolation component added in
 * Awake. Update copies the interpolated position and turns the object along the current speed. A
 * new pass starts once the interpolation is no longer active or the object is more than 20 units
 * out on x or y.
 */
using System.Collections.Generic;
using UnityEngine;

namespace game
{
    public class CBird3D : MonoBehaviour
    {
        public float Speed = 10f;
        public float SaveDistanse = 1f;
        public static List<int> Ints;

        Vector2 _screenBorderLeftDown;
        Vector2 _screenBorderRightUp;
        Interpolation _interpolation;
        readonly float _sqrt2 = Mathf.Sqrt(2.0f);
        Transform _transform;
        float _stableZ;

        void Awake()
        {
            _interpolation = gameObject.AddComponent<Interpolation>();
        }

        void Start()
        {
            // Every path point is forced to this depth.
            _stableZ = -20;
            _transform = gameObject.transform;
            _screenBorderLeftDown = Camera.main.ScreenToWorldPoint(new Vector3(0, 0));
            _screenBorderLeftDown -= new Vector2(SaveDistanse, SaveDistanse);

            _screenBorderRightUp = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
            _screenBorderRightUp += new Vector2(SaveDistanse, SaveDistanse);
            GenerateRandomPass();
        }

        void Update()
        {
            if (!_interpolation.isActiv || IsFarFarAway())
            {
                GenerateRandomPass();
            }
            else
            {
                _transform.position = _interpolation.CurentPosition;
                // The heading lies in the x-z plane, built from the 2D speed with its y part
                // scaled by the square root of 2. The rotation turns the local -x axis toward it.
                var to = new Vector3(_interpolation.CurentSpeed.x, 0, _interpolation.CurentSpeed.y * _sqrt2);
                var from = Vector3.left;
                var rotation = Quaternion.FromToRotation(from, to);
                _transform.localRotation = rotation;
            }
        }

        bool IsFarFarAway()
        {
            return Mathf.Abs(_transform.position.x) > 20 || Mathf.Abs(_transform.position.y) > 20;
        }

        void GenerateRandomPass()
        {
            var posBegin = RandomOutCamPosition();
            var posFinal = RandomOutCamPosition();
            // middle is half the chord. bias is that half turned a quarter turn and scaled by a
            // random 0 to 1, so posMiddle sits on the perpendicular through the chord's centre.
            // Example: begin (0,0) and final (4,0) give middle (2,0), bias (0,-2r) and posMiddle
            // (2,2r).
            var middle = (posFinal - posBegin) / 2;
            var bias = new Vector3(middle.y, -middle.x) * Random.Range(0f, 1.0f);
            var posMiddle = posBegin + middle - bias;
            posBegin.z = _stableZ;
            posFinal.z = _stableZ;

            posMiddle.z = _stableZ;
            _transform.position = posBegin;
            _interpolation.StartInterpolating(new[] {posBegin, posMiddle, posFinal}, new[] {Speed, Speed});
        }

        Vector3 RandomOutCamPosition()
        {
            // Picks a point uniformly along the enlarged border by walking a random distance
            // around its perimeter: right along the bottom, up the right side, left along the top,
            // then down the left side. For a 10 by 6 border, a distance of 20 uses 10 across, 6 up
            // and 4 back, ending 6 from the left on the top edge.
            Vector2 szWorldScreen = _screenBorderRightUp - _screenBorderLeftDown;
            float debugPerim = (szWorldScreen.x + szWorldScreen.y) * 2;
            var rValDebug = Random.Range(0, debugPerim);

            float debugV0 = Mathf.Min(rValDebug, szWorldScreen.x);
            float debugV1 = rValDebug - debugV0;
            float debugV2 = Mathf.Min(debugV1, szWorldScreen.y);
            float debugV3 = debugV1 - debugV2;
            float debugV4 = Mathf.Min(debugV3, szWorldScreen.x);
            float debugV5 = Mathf.Min(debugV3 - debugV4, szWorldScreen.y);
            var retVal = new Vector2(_screenBorderLeftDown.x + debugV0 - debugV4,
                _screenBorderLeftDown.y + debugV2 - debugV5);
            return retVal;
        }
    }
}
