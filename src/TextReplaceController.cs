using System;
using System.Collections.Generic;

namespace game
{
    public class TextReplaceController
    {
        public string GetTextByKey(string key) => throw new NotImplementedException();
        public string GetTextWithParameter(string key, object parameter) => throw new NotImplementedException();
        public string GetLevelNameText(int levelNumber) => throw new NotImplementedException();
        public List<string> GetStringsContains(string substring) => throw new NotImplementedException();
    }
}
