/*
 * Fills the award panel from an AwardInfo and animates it: Show and Hide are coroutines the caller
 * runs, each passing a 0-to-1 or 1-to-0 range, AnimationTime and SetScale to
 * CommonIncludes.UniversalTimeLerp, which drives the uniform scale.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace game
{
    /// <summary>
    /// The panel that tells of a completed award; it grows in on Show and shrinks away on Hide.
    /// </summary>
    public class AwardPanel : MonoBehaviour
    {
        public Text NameText;
        public Text DescriptionText;
        public Image Icon;
        public float AnimationTime = 0.3f;

        public void SetAward(AwardInfo info)
        {
            var texts = GameController.Instance.GetTextReplaceController();
            // For a translation key K, the name is looked up as K_name and the description as K
            // itself.
            NameText.text = texts.GetTextByKey(info.TranslationKey + "_name");
            DescriptionText.text = texts.GetTextByKey(info.TranslationKey);
            Icon.sprite = info.AwardSprite;
        }

        public IEnumerator Show()
        {
            // The panel is activated before the lerp starts so the growth from scale 0 can be
            // seen.
            gameObject.SetActive(true);
            yield return CommonIncludes.UniversalTimeLerp(0, 1, AnimationTime, SetScale);
        }

        public IEnumerator Hide()
        {
            yield return CommonIncludes.UniversalTimeLerp(1, 0, AnimationTime, SetScale);
            // The panel is deactivated only after the shrink coroutine has finished.
            gameObject.SetActive(false);
        }

        private void SetScale(float scale)
        {
            transform.localScale = new Vector3(scale, scale, scale);
        }
    }
}
