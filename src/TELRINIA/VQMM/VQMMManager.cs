using Scripts.Network;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Syrevia;
using TELRINIA.UI.Prefaps;
using UnityEngine;

namespace TELRINIA.VQMM
{
    /// <summary>
    /// Lucky wheel on the "LuckyLoop" object. Quay_OnClick asks the server for a spin (VQMM_QUAY);
    /// the VQMM_KQ reply gives the slot (ketQua, 1..12) and the turns left (soLuotQuay).
    /// </summary>
    public class VQMMManager : MonoBehaviour
    {
        public bool quay = true;
        public bool delay;

        public void Quay_OnClick()
        {
            if (!ConnectionManager.IsInitialized)
            {
                ModalDialogInstance.Instance.Show("Không kết nối được tới máy chủ, mời bạn thử lại sau ít phút!");
                return;
            }
            // Re-subscribing on the current connection keeps a single handler after a reconnect.
            ConnectionManager.Connection.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnResponse);
            ConnectionManager.Connection.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnResponse);
            SFSObject par = SFSObject.NewInstance();
            par.PutUtfString("cmd", "VQMM_QUAY");
            ConnectionManager.SendRequest("VQMM_QUAY", par);
        }

        private void OnResponse(BaseEvent evt)
        {
            if (!"VQMM_KQ".Equals(evt.Params["cmd"] as string))
            {
                return;
            }
            ISFSObject pars = (ISFSObject)evt.Params["params"];
            int soLuotQuay = pars.GetInt("soLuotQuay");
            HUDCanvas.Instance.notiNumberVongQuay = soLuotQuay;
            HUDCanvas.Instance.SetIconNew();
            if (pars.ContainsKey("ketQua"))
            {
                // RoulleteButtoncontrol starts the wheel on the next frame.
                RoulleteGamecontrol.instance.number = pars.GetInt("ketQua");
                delay = true;
            }
            else
            {
                ModalDialogInstance.Instance.Show(pars.GetUtfString("message"));
            }
            // The server answers a spin without turns with its message, so the next press may ask again.
            quay = true;
        }
    }
}
