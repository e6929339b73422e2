/*
 * Drives hit and feedback effects on a sprite hierarchy through one material instance shared by
 * every renderer whose material name contains hit_material. Awake walks the hierarchy, makes the
 * first match's material a per-object copy, gives that copy to the other matches, and reads its
 * _TintColor as the normal colour. Colour calls set the tint either as a lasting base or as a
 * temporary override. HighlightRoutine pulses the tint toward a colour three times, and
 * MainImageJump wobbles the scale. GenerateResourcesEffect plays a white pulse followed by the
 * wobble.
 */
using System.Collections;
using UnityEngine;

namespace game
{
    public class HitImage : MonoBehaviour
    {
        private static readonly string MaterialName = "hit_material";
        private static readonly string ShaderGlowParameterName = "_HighlightVisibility";
        
        /// <summary>
        /// Every Awake rewrites this field with the same shader property id.
        /// </summary>
        static int PropertyId;
        
        Material _singleMaterial;
        SpriteRenderer _spriteRenderer;
        /// <summary>
        /// _baseColor is the colour ResetTempColor returns to. _normalColor is the material's
        /// starting tint, read in Awake.
        /// </summary>
        Color _baseColor = Color.gray;
        Color _normalColor = Color.gray;
        Coroutine _currentColorCoroutine;
       
        /// <summary>
        /// Assigning a new coroutine stops the one already running, so only one highlight pulses at
        /// a time.
        /// </summary>
        Coroutine ColorCoroutine
        {
            get => _currentColorCoroutine;
            set
            {
                if (_currentColorCoroutine != null)
                {
                    StopCoroutine(ColorCoroutine);
                }

                _currentColorCoroutine = value;
            }
        }
        
        /// <summary>
        /// This writes the shared material, so every matching renderer glows alike.
        /// </summary>
        public void GlowOn(float value)
        {
            _singleMaterial.SetFloat(ShaderGlowParameterName, value );
        }

        public Color GetNormalColor()
        {
            return _normalColor;
        }

        public void SetNormalColor()
        {
            _baseColor = _normalColor;
            SetTintColor(_baseColor);
        }

        public void SetBaseColor(Color c)
        {
            _baseColor = c;
            SetTintColor(_baseColor);
        }

        public void SetTempColor(Color c)
        {
            SetTintColor(c);
        }

        public void ResetTempColor()
        {
            SetTintColor(_baseColor);
        }
        
        public void HighlightRed()
        {
            Highlight(Color.red);
        }

        public void Highlight(Color color)
        {
            if (ColorCoroutine != null)
            {
                StopCoroutine(ColorCoroutine);
            }

            ColorCoroutine = StartCoroutine(HighlightRoutine(color));
        }

        public void JumpEffect()
        {
            StartCoroutine(MainImageJump());
        }

        public void OnClickAnimation(bool interactionSuccess)
        {
            if (!interactionSuccess)
            {
                HighlightRed();
            }
        }

        void Awake()
        {
            PropertyId = Shader.PropertyToID("_TintColor");
            AddNodeMaterial(gameObject.transform);
            // At least one renderer in the hierarchy must use a hit_material, or _singleMaterial
            // is still null here.
            _normalColor = _singleMaterial.GetColor(PropertyId);
            _spriteRenderer = GetComponent<SpriteRenderer>();
        }

        void OnDestroy()
        {
            // The shared instance is this object's own copy, so it goes with it.
            Destroy(_singleMaterial);
        }

        void SetTintColor(Color c)
        {
            _singleMaterial.SetColor(PropertyId, c);
        }

        public void GenerateResourcesEffect()
        {
            StartCoroutine(GenerateResources());
        }

        /// <summary>
        /// Inactive children are included. true hides the renderers and false shows them.
        /// </summary>
        public void DisableRenderers(bool b)
        {
            foreach (var e in GetComponentsInChildren<Renderer>(true))
            {
                e.enabled = !b;
            }
        }

        IEnumerator GenerateResources()
        {
            // Nested coroutines run in sequence, so the white pulse ends before the wobble begins.
            yield return HighlightRoutine(Color.white);
            yield return MainImageJump();
        }

        IEnumerator MainImageJump()
        {
            var baseScale = transform.localScale;
            Vector3 startLocalScale = new Vector3(baseScale.x, baseScale.y, baseScale.z);

            //цель - остановится на 1()
            float A = -0.027283704f;
            // With w = 8π, one sine period lasts 0.25 s, so the 0.5 s interval holds two dips and
            // rises. A is negative, so the image shrinks first.
            float w = Mathf.PI * 8;
            float timePassed = 0f;
            float timeInterval = 0.5f;
            while(timePassed < timeInterval)
            {
                timePassed += Time.deltaTime;
                float t = 1 + A * Mathf.Sin(w * timePassed);
                transform.localScale = startLocalScale * t;
                yield return null;
            }
            // The last frame can stop slightly off phase, so the exact starting scale is restored.
            transform.localScale = startLocalScale;
        }

        IEnumerator HighlightRoutine(Color color)
        {
            float amplitudeCoeff = 0.4f;
            int highlightRepeats = 3;
            
            for (int i = 0; i < highlightRepeats; i++)
            {
                //цель - дотигуть максимальной амплитуды (0.4) за половину анимации
                float timePassed = 0f;
                float highlightTime = 0.7f;

                // The final frame overshoots highlightTime a little, which makes t slightly
                // negative. Color.Lerp clamps it to 0.
                while (timePassed <= highlightTime)
                {
                    timePassed += Time.deltaTime;
                    var t = (-timePassed * (timePassed - highlightTime)) / Mathf.Pow(highlightTime / 2, 2) *
                            amplitudeCoeff;
                    // Pulses blend from _normalColor, not from the current base colour. The three
                    // repeats take about 2.1 s.
                    Color newColor = Color.Lerp(_normalColor, color, t);
                    SetTempColor(newColor);
                    yield return null;
                }
            }
            
            // The normal colour becomes the base, replacing any colour set through SetBaseColor.
            SetNormalColor();
        }

        /// <summary>
        /// Visits the node and all its descendants depth first. The name test reads sharedMaterial,
        /// so no instance is created for the check. Only the first match reads renderer.material,
        /// which makes the copy. The new name uses transform.parent, so the object needs a parent.
        /// </summary>
        void AddNodeMaterial(Transform node)
        {
            var renderer = node.GetComponent<Renderer>();
            if (renderer && renderer.sharedMaterial.name.Contains(MaterialName))
            {
                if (_singleMaterial != null) renderer.material = _singleMaterial;
                else
                {
                    _singleMaterial = renderer.material;
                    _singleMaterial.name = "hit_material for " + transform.parent.name;
                }
            }

            for (int i = 0; i < node.childCount; i++)
            {
                AddNodeMaterial(node.GetChild(i));
            }
        }

        void NewPosition()
        {
            if (_spriteRenderer == null || _spriteRenderer.sprite == null) return;
        
            Sprite sprite = _spriteRenderer.sprite;
            var curPosition = transform.position;
            curPosition *= sprite.pixelsPerUnit;
            curPosition += new Vector3(sprite.rect.size.x % 2.5f, sprite.rect.size.y % 2.5f);
            curPosition += new Vector3(sprite.rect.size.x % sprite.pivot.x, sprite.rect.size.y % sprite.pivot.y);
            var newPosition = curPosition - new Vector3(Mathf.Round(curPosition.x), Mathf.Round(curPosition.y), curPosition.z);
            newPosition /= sprite.pixelsPerUnit;
            transform.position -= newPosition;
        }
    }
}
