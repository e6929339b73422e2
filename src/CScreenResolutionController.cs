using System;

namespace game
{
    public class CScreenResolutionController
    {
        public bool IsCheckWindowHeightCoroutineFinished => throw new NotImplementedException();
    }
}
