using UnityEngine;
using UnityEngine.UI;

namespace TELRINIA.UI.Prefaps
{
    /// <summary>
    /// Full-screen fade on the Resources prefab "Prefaps/Fading" (tag "FadeScene"). The Image on this
    /// object goes to opaque over fadeTime, then clears again on its own after the scene change.
    /// </summary>
    public class Fading : MonoBehaviour
    {
        public float fadeTime = 0.5f;

        private Image fadeImage;
        private int fadeDir = -1;
        private float alpha;

        void Awake()
        {
            fadeImage = GetComponent<Image>();
        }

        void Update()
        {
            alpha += fadeDir * Time.deltaTime / fadeTime;
            if (alpha >= 1)
            {
                alpha = 1;
                fadeDir = -1;
            }
            else if (alpha < 0)
            {
                alpha = 0;
            }
            Color color = fadeImage.color;
            color.a = alpha;
            fadeImage.color = color;
        }

        /// <summary>
        /// direction 1 fades to opaque, -1 back to clear. Returns the time the fade takes.
        /// </summary>
        public float BeginFade(int direction)
        {
            fadeDir = direction;
            return fadeTime;
        }
    }
}
