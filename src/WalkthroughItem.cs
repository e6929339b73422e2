/*
 * Data asset for one level's walkthrough page, which builds its text once and caches it. The text
 * holds the level name, then a goals header with one line per objective when there are any. If the
 * text controller has strings for the pattern guide_{level}_, it adds an advice section from the
 * first string, a hint section from the second and a numbered strategy list from the rest.
 */
using System.Text;
using UnityEngine;

namespace game
{
    [CreateAssetMenu(fileName = "WalkthroughItem", menuName = "WalkthroughItem", order = 58)]
    public class WalkthroughItem : ScriptableObject
    {
        [SerializeField]
        public int LevelNumber;

        [SerializeField]
        public Sprite LevelScreenshot;

        [SerializeField]
        public ObjectivesDictionary LevelObjectives;

        private string _walkthroughText;
        private const string StepKey = "guide";

        public string GetWalkthroughText()
        {
            if (!string.IsNullOrEmpty(_walkthroughText))
            {
                return _walkthroughText;
            }

            _walkthroughText = PrepareWalkthroughText();
            return _walkthroughText;
        }

        private string PrepareWalkthroughText()
        {
            TextReplaceController textController = GameController.Instance.GetTextReplaceController();

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(textController.GetLevelNameText(LevelNumber));
            sb.AppendLine();

            //Objectives
            if (LevelObjectives.Count > 0)
            {
                sb.AppendLine(textController.GetTextByKey("Goals"));
            }

            foreach (var objective in LevelObjectives)
            {
                sb.Append(" - ");
                // The objective key is the text key, and its value is passed in as the parameter.
                sb.AppendLine(textController.GetTextWithParameter(objective.Key, objective.Value));
            }

            sb.AppendLine();

            //Walkthrough
            var walkthrough = textController.GetStringsContains($"{StepKey}_{LevelNumber}_");
            if (walkthrough.Count == 0)
            {
                return sb.ToString();
            }

            sb.AppendLine(textController.GetTextByKey("Manual_advice"));
            sb.AppendLine(walkthrough[0]);
            sb.AppendLine();
            sb.AppendLine(textController.GetTextByKey("Manual_hint"));
            sb.AppendLine(walkthrough[1]);
            sb.AppendLine();
            sb.AppendLine(textController.GetTextByKey("Manual_strategy"));

            // Numbering starts at 1, so with five strings, indices 2 to 4 print as 1) to 3).
            for (int i = 2; i < walkthrough.Count; i++)
            {
                sb.Append(i - 1);
                sb.Append(") ");
                sb.AppendLine(walkthrough[i]);
            }

            return sb.ToString();
        }
    }
}
