/*
 * Signs in as a guest using this device's id and model name. On success it stores the account,
 * saves the login flags and loads the "Loading" scene. Any failure hides the busy overlay and
 * shows an error dialog instead.
 */
using Syrevia;
using TELRINIA.Entities;
using TELRINIA.UI.Prefaps;
using TELRINIA.Utility;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TELRINIA.UI.Login
{
    /// <summary>
    /// Login panel on the HUD's "LogIn" object.
    /// </summary>
    public class login : MonoBehaviour
    {
        /// <summary>
        /// Guest login by device, with the same body and checksum as GamesController.RequestGame,
        /// then the home scene through the loading scene. The request runs on the HUD, which stays active across scenes.
        /// </summary>
        public void PlayNow_Onclick()
        {
            // Only deviceId and displayName come from the device; partnerId and ski come from
            // Config.
            JsonLoginNow user = new JsonLoginNow {
                deviceId = SystemInfo.deviceUniqueIdentifier,
                displayName = SystemInfo.deviceModel,
                phoneNumber = string.Empty,
                partnerId = Config.PARTNER,
                clientInfo = new ClientInfo(),
                ski = Config.SKI,
                time = System.DateTime.Now.Ticks
            };
            // The checksum is the MD5 of displayName, phoneNumber, time and the secret key written
            // back to back. Since phoneNumber is empty, it is just the name, the ticks and the
            // key.
            string checksum = Util.CalculateMD5Hash(string.Format("{0}{1}{2}{3}",
                user.displayName, user.phoneNumber, user.time, Config.SECRET_KEY));
            // On success the overlay is left showing when the scene loads, because ModalLoading
            // keeps it across scenes. Every failure branch hides it.
            ModalLoading.Show();
            HUDCanvas.Instance.StartCoroutine(Commons.PostData("user/login-by-device", JsonUtility.ToJson(user), checksum, (www) =>
            {
                if (string.IsNullOrEmpty(www.error))
                {
                    SvcUserResult jsonSvcResult = JsonUtility.FromJson<SvcUserResult>(www.downloadHandler.text);
                    // A reply with no transport error but another status still fails. The dialog
                    // shows the first server message if there is one, and a fixed overload text
                    // otherwise.
                    if (www.responseCode == 200)
                    {
                        StaticData.user = jsonSvcResult.data;
                        UserData.SetString("is_login_play_now", "1");
                        UserData.SetString("is_login_fb", "0");
                        UserData.SetString("login_to_games", "1");
                        SceneManager.LoadScene("Loading");
                        return;
                    }
                    ModalLoading.Hide();
                    if (jsonSvcResult.messages.Count > 0)
                        ModalDialogInstance.Init().Show("LỖI ĐĂNG NHẬP", jsonSvcResult.messages[0]);
                    else
                        ModalDialogInstance.Init().Show("LỖI ĐĂNG NHẬP", "Máy chủ đang quá tải, mời bạn thử lại sau ít phút!");
                }
                else
                {
                    // Transport failures log the error text and show a fixed connection message.
                    Debug.Log(www.error);
                    ModalLoading.Hide();
                    ModalDialogInstance.Init().Show("LỖI ĐĂNG NHẬP", "Không kết nối được tới máy chủ, mời bạn thử lại sau ít phút!");
                }
            }));
        }
    }
}
