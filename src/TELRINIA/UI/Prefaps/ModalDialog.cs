using UnityEngine;
using UnityEngine.Events;

namespace TELRINIA.UI.Prefaps
{
    /// <summary>
    /// Message dialog calls in (title, message, buttons) order, handed on to the ModalPanel on the
    /// same object (message first; left button = btn1, right button = btn2).
    /// </summary>
    public class ModalDialog : MonoBehaviour
    {
        ModalPanel Panel
        {
            get { return GetComponent<ModalPanel>(); }
        }

        public void Show(string message)
        {
            Panel.Show(message);
        }

        public void Show(string title, string message)
        {
            Panel.Show(message, title);
        }

        public void Show(string title, string message, string btnLeftText)
        {
            Panel.Show(message, title, true, btnLeftText, null);
        }

        public void Show(string title, string message, string btnLeftText, UnityAction btnLeftAction, string btnRightText, UnityAction btnRightAction)
        {
            Panel.Show(message, title, true, btnLeftText, btnRightText, btnLeftAction, btnRightAction);
        }
    }
}
