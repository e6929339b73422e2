using System.Collections;
using UnityEngine;

namespace game
{
    /// <summary>
    /// Once the window has settled, makes sure it is at least MinHeight pixels high.
    /// </summary>
    public class CScreenResolutionController
    {
        private const int MinHeight = 720;

        public bool IsCheckWindowHeightCoroutineFinished { get; private set; }

        public IEnumerator CheckWindowHeight()
        {
            yield return null;
            if (Screen.height < MinHeight)
            {
                Screen.SetResolution(Screen.width * MinHeight / Screen.height, MinHeight, false);
            }
            IsCheckWindowHeightCoroutineFinished = true;
        }
    }
}
