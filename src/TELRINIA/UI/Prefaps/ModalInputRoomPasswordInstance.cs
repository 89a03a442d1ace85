/*
 * Password prompt with two buttons. Init creates the single copy on first use and hides it, and
 * Show fills in the title, message and buttons and activates it. Each button closes the prompt
 * before running the caller's action, and the right one passes on the typed password.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TELRINIA.UI.Prefaps
{
    /// <summary>
    /// Room password prompt: one copy of the Resources prefab "Prefaps/ModalInputRoomPassword", kept
    /// across scenes.
    /// </summary>
    public class ModalInputRoomPasswordInstance : MonoBehaviour
    {
        public Text txtTitle;
        public Text txtMessage;
        public InputField inputPassword;
        public Button btnLeft;
        public Button btnRight;

        private static ModalInputRoomPasswordInstance instance;

        public static ModalInputRoomPasswordInstance Init()
        {
            // Unity's object test treats a destroyed copy as missing, so a fresh prefab copy is
            // made in that case.
            if (!instance)
            {
                GameObject go = (GameObject)Instantiate(Resources.Load("Prefaps/ModalInputRoomPassword"));
                DontDestroyOnLoad(go);
                instance = go.GetComponent<ModalInputRoomPasswordInstance>();
                go.SetActive(false);
            }
            return instance;
        }

        public void Show(string title, string message, string btnLeftText, UnityAction btnLeftAction, string btnRightText, UnityAction<string> btnRightAction)
        {
            // Active first: the button texts are found among active children only.
            gameObject.SetActive(true);
            // An empty title falls back to a fixed heading, and any given title is shown
            // upper-cased. The message is shown as given.
            txtTitle.text = string.IsNullOrEmpty(title) ? "MẬT KHẨU" : title.ToUpper();
            txtMessage.text = string.IsNullOrEmpty(message) ? "Bàn chơi có mật khẩu, mời bạn nhập mật khẩu:" : message;
            // Clearing the field keeps a password from an earlier prompt from being sent again.
            inputPassword.text = string.Empty;
            SetButton(btnLeft, btnLeftText, btnLeftAction);
            // The confirm button hands the typed text on.
            SetButton(btnRight, btnRightText, () =>
            {
                if (btnRightAction != null)
                {
                    btnRightAction(inputPassword.text);
                }
            });
        }

        private void SetButton(Button btn, string text, UnityAction action)
        {
            // An empty text hides the button, but its listeners are still reset, so a hidden
            // button keeps no handler from an earlier Show.
            bool shown = !string.IsNullOrEmpty(text);
            btn.gameObject.SetActive(shown);
            if (shown)
            {
                btn.GetComponentInChildren<Text>().text = text;
            }
            btn.onClick.RemoveAllListeners();
            // The prompt closes before the caller's action runs.
            btn.onClick.AddListener(() => gameObject.SetActive(false));
            if (action != null)
            {
                btn.onClick.AddListener(action);
            }
        }
    }
}
