/*
 * Shows one lobby table and joins it on click. Assigning Setting refreshes the cash, player-count
 * and lock labels. Join first checks the player's balance against min_cash, then plays now when
 * the table id is not positive, asks for a password for locked rooms, or joins directly.
 */
using TELRINIA.Entities;
using TELRINIA.UI.Game;
using TELRINIA.UI.Prefaps;
using TELRINIA.Utility;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TELRINIA.UI.Prefaps
{    
    public class TableIcon : MonoBehaviour
    {
        public Image iconLock;        
        public Text txtNumberOfPlayer;
        public Text txtCash;
        public string group;

        private Table setting;
        public Table Setting
        {
            get
            {
                return setting;
            }
            // Every assignment rewrites the labels; count_users 3 and total_users 4 show as "3/4".
            set
            {
                setting = value;
                txtCash.text =  Syrevia.Commons.GetFriendlyNumber(setting.cash) +" Xu" ;
                txtNumberOfPlayer.text = string.Format("{0}/{1}", setting.count_users, setting.total_users);
                iconLock.gameObject.SetActive(setting.has_password);
            }
        }

        private static UnityAction nn;
        public void Join()
        {
            // The check is strict, so a balance equal to min_cash may join.
            if (StaticData.baseUser.balances.RUB < Setting.min_cash)
            {
                string textRight = null;

                // While APP_IN_REVIEW is set, the dialog gets no right-button label and its
                // callback does nothing.
                if( !StaticData.APP_IN_REVIEW )
                {
                    textRight = "Nạp Tiền";
                }

                ModalDialogInstance.Init().Show("THÔNG BÁO", "Bạn không đủ tiền vào bàn.", "ĐÓNG", null, textRight, () => 
                {
                    if (!StaticData.APP_IN_REVIEW)
                    {
                        LobbyController.instance.btnNaptien();
                    }
                });
            }
            else
            {
                // An id of 0 or less names no room, so the group and table cash go to Util.PlayNow
                // instead.
                if (Setting.id <= 0)
                {
                    ModalLoading.Show();
                    Util.PlayNow(this.group, setting.cash);
                }
                else
                {
                    if (Setting.has_password)
                    {                        

                        ModalInputRoomPasswordInstance.Init().Show(null,null,"HỦY BỎ",null,"ĐỒNG Ý",(string p) => 
                        {
                            ModalLoading.Show();
                            UnityEngine.Debug.Log("join room");
                            // This path passes no cash, unlike the open-room join below.
                            Util.JoinRoom(Setting.id, p);
                        });
                    }
                    else
                    {
                        ModalLoading.Show();
                        Util.JoinRoom(Setting.id, null, Setting.cash);
                    }
                }
            }
        }
    }
}
