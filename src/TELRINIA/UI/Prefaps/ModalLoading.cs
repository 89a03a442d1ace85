using UnityEngine;

namespace TELRINIA.UI.Prefaps
{
    /// <summary>
    /// Busy overlay: one copy of the Resources prefab "Prefaps/ModalLoading", kept across scenes.
    /// </summary>
    public static class ModalLoading
    {
        private static GameObject overlay;

        public static void Show()
        {
            if (!overlay)
            {
                overlay = (GameObject)Object.Instantiate(Resources.Load("Prefaps/ModalLoading"));
                Object.DontDestroyOnLoad(overlay);
            }
            overlay.SetActive(true);
        }

        public static void Hide()
        {
            if (overlay)
            {
                overlay.SetActive(false);
            }
        }
    }
}
