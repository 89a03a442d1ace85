using TELRINIA.UI.Prefaps;

namespace Syrevia
{
    /// <summary>
    /// Busy overlay; the same one as ModalLoading.
    /// </summary>
    public static class Waiting
    {
        public static void Start()
        {
            ModalLoading.Show();
        }

        public static void Stop()
        {
            ModalLoading.Hide();
        }
    }
}
