/*
 * Arrow that follows a tutorial target. Every frame it moves to the target's position, and it
 * turns over or mirrors itself past fixed world y and x limits.
 */
using UnityEngine;

namespace game
{
    public class CTutorialArrow : MonoBehaviour
    {
        private GameObject _objectToPoint;
        private float _time;
        private bool _isUiObject;

        public void Initialize(GameObject objectToPoint)
        {
            _objectToPoint = objectToPoint;
            // UI targets, detected by their RectTransform, keep the target's z, while scene
            // targets put the arrow 2 units toward negative z.
            _isUiObject = objectToPoint.GetComponent<RectTransform>() != null;
            SetTransform();
        }

        private void SetTransform()
        {
            // Scale and rotation are reset first, so the flips below are applied fresh each frame
            // instead of stacking.
            transform.localScale = Vector3.one;
            transform.localRotation = Quaternion.identity;
            transform.position = _objectToPoint.transform.position + new Vector3(0, 0, _isUiObject ? 0 : -2);

            if (transform.position.y > 4.5)
            {
                transform.localRotation = Quaternion.Euler(180, 180, 0);
            }

            if (transform.position.x > 6.5)
            {
                transform.localScale = new Vector3(-1, 1, 1);
            }
        }

        private void Update()
        {
            SetTransform();
        }
    }
}
