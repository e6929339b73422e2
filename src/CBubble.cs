/*
 * Fills the bubble's texts from a BubbleInfo and shows it; Update then keeps it on
 * FollowGameObject until HideBubble clears the info.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace game
{
    /// <summary>
    /// The level's tooltip bubble: shows a BubbleInfo near its object and follows it while shown.
    /// </summary>
    public class CBubble : MonoBehaviour
    {
        public Text Text;
        public Text PriceText;

        private BubbleInfo _info;

        public void ShowBubble(BubbleInfo info)
        {
            _info = info;
            transform.position = info.Position;
            Text.text = GameController.Instance.GetTextReplaceController().GetTextByKey(info.TextKey);
            // Joins the price with minus signs, the reward with plus signs, then the required
            // resource sprite names and worker types, dropping empty parts; e.g. a price of 2 wood
            // and a reward of 1 gold give "-2 wood +1 gold".
            PriceText.text = string.Join(" ", new[] { Describe(info.Price, "-"), Describe(info.Reward, "+") }
                .Concat(info.RequiredRes?.Select(r => r.name) ?? new string[0])
                .Concat(info.RequiredWorkers?.Select(w => w.ToString()) ?? new string[0])
                .Where(s => s != ""));
            gameObject.SetActive(true);
        }

        public void HideBubble()
        {
            _info = null;
            gameObject.SetActive(false);
        }

        private void Update()
        {
            // With no info (hidden) or no follow target, the bubble stays where ShowBubble put it.
            if (_info?.FollowGameObject != null)
            {
                transform.position = _info.FollowGameObject.transform.position;
            }
        }

        private static string Describe(ResourceList resources, string sign)
        {
            // A null or empty list gives an empty string, which the Where in ShowBubble then
            // drops.
            return resources == null ? "" : string.Join(" ", resources.Select(r => $"{sign}{r.Value} {r.Key.name}"));
        }
    }
}
