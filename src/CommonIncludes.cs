using System;
using System.Collections;
using UnityEngine;

namespace game
{
    public static class CommonIncludes
    {
        public static float PlaneAngle => throw new NotImplementedException();
        public static Vector3 PlaneForwardDirection => throw new NotImplementedException();
        public static IEnumerator UniversalTimeLerp(float from, float to, float time, Action<float> setter) => throw new NotImplementedException();
        public static Sprite LoadNewSprite(string filePath, float pixelsPerUnit) => throw new NotImplementedException();
        public static Quaternion DirectionByVector2(Vector2 direction) => throw new NotImplementedException();
    }
}
