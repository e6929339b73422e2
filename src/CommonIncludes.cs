using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace game
{
    /// <summary>
    /// Helpers shared by the scenes and characters.
    /// </summary>
    public static class CommonIncludes
    {
        /// <summary>
        /// Depth per unit of height on the tilted map plane: lower objects draw in front.
        /// </summary>
        public static float PlaneAngle => 0.5f;

        /// <summary>
        /// Up the map plane, away from the viewer; a model looking the other way faces the camera.
        /// </summary>
        public static Vector3 PlaneForwardDirection => new Vector3(0, 1, 0);

        /// <summary>
        /// Calls the setter with values from `from` to `to` over the time, on unscaled time so it
        /// runs while the game is paused.
        /// </summary>
        public static IEnumerator UniversalTimeLerp(float from, float to, float time, Action<float> setter)
        {
            for (var elapsed = 0f; elapsed < time; elapsed += Time.unscaledDeltaTime)
            {
                setter(Mathf.Lerp(from, to, elapsed / time));
                yield return null;
            }
            setter(to);
        }

        public static Sprite LoadNewSprite(string filePath, float pixelsPerUnit)
        {
            var texture = new Texture2D(2, 2);
            texture.LoadImage(File.ReadAllBytes(filePath));
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), pixelsPerUnit);
        }

        /// <summary>
        /// Turn about the model's up axis that faces it along the direction in the map plane; down
        /// the screen is no turn.
        /// </summary>
        public static Quaternion DirectionByVector2(Vector2 direction)
        {
            return Quaternion.Euler(0, Mathf.Atan2(direction.x, -direction.y) * Mathf.Rad2Deg, 0);
        }
    }
}
