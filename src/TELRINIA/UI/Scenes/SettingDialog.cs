using UnityEngine;

namespace TELRINIA.UI.Scenes
{
    /// <summary>
    /// Settings dialog on the object tagged "SettingControl"; its first child is the dialog image.
    /// </summary>
    public class SettingDialog : MonoBehaviour
    {
        public void Show()
        {
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
        }
    }
}
