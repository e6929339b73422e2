using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace game
{
    /// <summary>
    /// Texts by key from one "key=value" file. "#p" in a text marks where its parameter goes.
    /// </summary>
    public class TextReplaceController
    {
        private const string ParameterMark = "#p";
        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();
        private readonly List<string> _keys = new List<string>();

        public TextReplaceController(string filePath)
        {
            foreach (var line in File.ReadLines(filePath))
            {
                var separator = line.IndexOf('=');
                if (separator <= 0)
                {
                    continue;
                }
                var key = line.Substring(0, separator).Trim();
                if (!_texts.ContainsKey(key))
                {
                    _keys.Add(key);
                }
                _texts[key] = line.Substring(separator + 1).Trim();
            }
        }

        /// <summary>
        /// A key that is not in the file comes back as itself.
        /// </summary>
        public string GetTextByKey(string key) => key != null && _texts.TryGetValue(key, out var text) ? text : key;

        public string GetTextWithParameter(string key, object parameter) =>
            GetTextByKey(key).Replace(ParameterMark, parameter?.ToString());

        public string GetLevelNameText(int levelNumber) => GetTextWithParameter("LevelName", levelNumber);

        /// <summary>
        /// The texts whose keys contain the part, in the file's order.
        /// </summary>
        public List<string> GetStringsContains(string substring) =>
            _keys.Where(k => k.Contains(substring)).Select(k => _texts[k]).ToList();
    }
}
