using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Syrevia.ChatPopup
{
    /// <summary>
    /// Chat box of the HUD. Each received chat line is a copy of messageItem under listMessagePanel.
    /// </summary>
    public class ChatPopupManager : MonoBehaviour
    {
        public GameObject listMessagePanel;
        public GameObject messageItem;

        public void ShowPopup()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Adds the line "userName: message" of a CHAT_SEND_MESS push (also while the chat is hidden).
        /// </summary>
        public void Send_Message(ISFSObject pars)
        {
            GameObject item = Instantiate(messageItem, listMessagePanel.transform, false);
            item.SetActive(true);
            item.transform.Find("Text").GetComponent<Text>().text = string.Format("{0}: {1}", pars.GetUtfString("userName"), pars.GetUtfString("message"));
        }
    }
}
