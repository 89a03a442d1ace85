using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace TELRINIA.UI.Prefaps
{
    /// <summary>
    /// Drop-down notice: one copy of the Resources prefab "Prefaps/Notification", kept across scenes.
    /// </summary>
    public class NotificationShowInstance : MonoBehaviour
    {
        public Text txtMessage;
        public float showTime = 3f;

        private static NotificationShowInstance instance;
        private int lastShown;

        public static NotificationShowInstance Init()
        {
            if (!instance)
            {
                GameObject go = (GameObject)Instantiate(Resources.Load("Prefaps/Notification"));
                DontDestroyOnLoad(go);
                instance = go.GetComponent<NotificationShowInstance>();
                go.SetActive(false);
            }
            return instance;
        }

        /// <summary>
        /// Runs on the caller's object. A newer notice replaces the text, and only the newest one hides it.
        /// </summary>
        public IEnumerator ShowNoti(string title, string message)
        {
            int id = ++lastShown;
            txtMessage.text = message;
            gameObject.SetActive(true);
            yield return new WaitForSeconds(showTime);
            if (id == lastShown)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
