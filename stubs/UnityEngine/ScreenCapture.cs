// Stand-in for the Unity engine: UnityEngine.ScreenCapture, only the members the game calls.
namespace UnityEngine
{
    public static class ScreenCapture
    {
        /// <summary>A blank texture of the screen's size.</summary>
        public static Texture2D CaptureScreenshotAsTexture() => new Texture2D(Screen.width, Screen.height);
    }
}
