using System.Collections.Generic;
using UnityEngine;

namespace game
{
    /// <summary>
    /// A window that opens over the screen. The last opened panel still open is the current
    /// one; Escape closes it.
    /// </summary>
    public class Panel : MonoBehaviour
    {
        private static readonly List<Panel> OpenPanels = new List<Panel>();

        public bool IsCurrent => OpenPanels.Count > 0 && OpenPanels[OpenPanels.Count - 1] == this;

        public void Open()
        {
            OpenPanels.Remove(this);
            OpenPanels.Add(this);
            gameObject.SetActive(true);
        }

        public void Close()
        {
            OpenPanels.Remove(this);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Late, so that a screen reading IsCurrent in its Update leaves this Escape to the panel.
        /// </summary>
        private void LateUpdate()
        {
            if (IsCurrent && Input.GetKeyDown(KeyCode.Escape))
            {
                Close();
            }
        }

        private void OnDisable()
        {
            OpenPanels.Remove(this);
        }
    }
}
