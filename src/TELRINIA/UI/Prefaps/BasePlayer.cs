using Syrevia;
using TELRINIA.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace TELRINIA.UI.Prefaps
{
    /// <summary>
    /// The player's name, avatar and balance on the HUD avatar.
    /// </summary>
    public class BasePlayer : MonoBehaviour
    {
        public Text txtName;
        public Image imgAvatar;
        public Text txtCash;

        private string displayName;
        private string userAvatar;
        private double userCash;

        public string DisplayName
        {
            get { return displayName; }
            set
            {
                displayName = value;
                txtName.text = value;
            }
        }

        public string UserAvatar
        {
            get { return userAvatar; }
            set
            {
                userAvatar = value;
                // A coroutine needs an active object; the avatar is hidden in play-now sessions.
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine(Util.LoadAvatar(imgAvatar, value));
                }
            }
        }

        public double UserCash
        {
            get { return userCash; }
            set
            {
                userCash = value;
                txtCash.text = Commons.GetFriendlyNumber(value);
            }
        }
    }
}
