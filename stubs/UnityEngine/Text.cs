// Stand-in for the Unity engine: UnityEngine.UI.Text, only the members the game calls.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        [SerializeField] private string _text = "";
        [SerializeField] private Color _color = Color.white;

        public string text { get => _text; set => _text = value; }
        public Color color { get => _color; set => _color = value; }
    }
}
