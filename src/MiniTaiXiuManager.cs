/*
 * Client side of a dice mini game that runs over the shared SmartFox connection. ShowPopup takes
 * the connection from ConnectionManager, registers ResponseReceived for extension replies and asks
 * the server for the current state. Replies are routed by their cmd to LoadState, GameStart,
 * CanCua or ShowResult, which reset the countdown and game state from server values or show the
 * message and dice. DatCuoc_OnClick sends a bet request on the same connection. Between server
 * updates the countdown falls each frame, and the next update sets it again.
 */
using Syrevia;
using TELRINIA.UI.Prefaps;
using Scripts.Network;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using System.Linq;
using UnityEngine;

public class MiniTaiXiuManager : MonoBehaviour
{
    #region //[Variables]
    /// <summary>
    /// Set by ShowPopup. While it is null, no requests are sent and no events are pumped from here.
    /// </summary>
    SmartFox sfs;

    //Đếm ngược
    float timeCountDown;

    /// <summary>
    /// Overwritten from the server's integer gameState, cast by declaration order: 0 is STARTING, 1
    /// is PLAYING and 2 is FINISHING.
    /// </summary>
    GAME_STATE gameState;

    public BetManager betPanel;

    #endregion

    #region //[UnityEngine]

    // Use this for initialization
    void Start()
    {
        gameState = GAME_STATE.STARTING;
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing clamps this, so it goes below zero if no server update arrives before it runs
        // out.
        timeCountDown -= Time.deltaTime;
    }

    void FixedUpdate()
    {
        if (sfs != null)
        {
            // Dispatches the connection's queued events, including the replies ResponseReceived
            // handles, once per physics step.
            sfs.ProcessEvents();
        }
    }
    #endregion

    #region //[SERVER RESPONSE]
    void ResponseReceived(BaseEvent evt)
    {
        string cmd = (string)evt.Params["cmd"];

        SFSObject pars = (SFSObject)evt.Params["params"];

        // Any reply without statusMini stops here, whatever its command; a false one goes on to its
        // handler.
        if (!pars.ContainsKey("statusMini"))
        {
            return;
        }

        switch (cmd)
        {
            case "MINI_TAI_XIU_GET_STATE":
                LoadState(pars);
                break;
            case "MINI_TAI_XIU_START":
                GameStart(pars);
                break;
            case "MINI_TAI_XIU_CAN_CUA":
                CanCua(pars);
                break;
            case "MINI_TAI_XIU_KQ":
                ShowResult(pars);
                break;
            default:
                break;
        }
    }
    #endregion

    public void ShowPopup()
    {
        if (!ConnectionManager.IsInitialized)
        {
            return;
        }

        sfs = ConnectionManager.Connection;

        // Removing the handler before adding it keeps repeated ShowPopup calls from registering it
        // more than once.
        sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, ResponseReceived);
        sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, ResponseReceived);

        // Reached only once the shared connection exists, because the early return above skips
        // everything otherwise.
        GetState();
    }

    public void GetState()
    {
        if (sfs != null)
        {
            Debug.Log("Send request: MINI_TAI_XIU_GET_STATE");
            ISFSObject parameters = SFSObject.NewInstance();
            parameters.PutUtfString("miniGame", "taiXiu");
            parameters.PutUtfString("cmd", "MINI_TAI_XIU_GET_STATE");
            sfs.Send(new ExtensionRequest("MINI_TAI_XIU_GET_STATE", parameters));
        }
    }

    void LoadState(SFSObject pars)
    {
        string msg = pars.GetUtfString("message");
        // A false status shows the server's message in a modal and leaves the countdown and game
        // state unchanged.
        if (!pars.GetBool("statusMini"))
        {
            ModalDialogInstance.Init().Show(msg);
            return;
        }
        //Lịch sử tài xỉu
        var historyTaiXiu = pars.GetIntArray("MiniTaiXiuHistory").ToList();

        //Mức cược tối đa
        double maxBet = pars.GetDouble("mucCuocMax");
        //Số người đặt tài xỉu
        int countUserTai = pars.GetInt("taiTotalUser");

        int countUserXiu = pars.GetInt("xiuTotalUser");
        //Tổng số tiền cược của tai xỉu
        double totalCashTai = pars.GetDouble("taiTotalCash");

        double totalCashXiu = pars.GetDouble("xiuTotalCash");

        Debug.Log("Muc cuoc toi da: " + maxBet);
        Debug.Log(string.Format("So nguoi dat cua tai {0} - xiu {1}: ", countUserTai, countUserXiu));
        Debug.Log(string.Format("So tien dat cua tai {0} - xiu {1}: ", totalCashTai, totalCashXiu));
        // Both own-bet values are read only when taiBetCash is present, and xiuBetCash is expected
        // to come with it.
        if (pars.ContainsKey("taiBetCash"))
        {
            //Số tiền cược của mình tài xỉu
            double userTaiCash = pars.GetDouble("taiBetCash");
            double userXiuCash = pars.GetDouble("xiuBetCash");
            Debug.Log(string.Format("So tien minh da dat cua tai {0} - xiu {1}: ", userTaiCash, userXiuCash));
        }

        // Restarts the local countdown from the server's remaining time.
        timeCountDown = pars.GetFloat("timeRemain");

        gameState = (GAME_STATE)pars.GetInt("gameState");
    }

    void GameStart(SFSObject pars)
    {
        string message = pars.GetUtfString("message");
        double maxBet = pars.GetDouble("mucCuocMax");
        timeCountDown = pars.GetFloat("timeRemain");
        gameState = (GAME_STATE)pars.GetInt("gameState");
        Debug.Log(message);
        Debug.Log("game state : " + gameState);
        Debug.Log("time count down from : " + timeCountDown);
    }


    //Player gửi request đăt cược

    public void DatCuoc_OnClick()
    {
        Debug.Log("Đặt cược");
        if (sfs != null)
        {
            ISFSObject parameters = SFSObject.NewInstance();
            // Sends a fixed stake of 100 with kieuCuoc set to 1.
            parameters.PutDouble("mucCuoc", 100);
            parameters.PutInt("kieuCuoc", 1); // Đặt tai 
            parameters.PutUtfString("miniGame", "taiXiu");
            parameters.PutUtfString("cmd", "MINI_TAI_XIU_DAT_CUOC");

            sfs.Send(new ExtensionRequest("MINI_TAI_XIU_DAT_CUOC", parameters));
        }
    }

    void CanCua(SFSObject pars)
    {
        // Thông báo cửa cược trước khi quay 
        //Nhận về một message
        //Thời gian đếm ngược
        string message = pars.GetUtfString("message");
        // Resyncs the countdown and game state for the phase the server announces before the roll.
        timeCountDown = pars.GetFloat("timeRemain");
        double totalBet = pars.GetDouble("totalBet");
        gameState = (GAME_STATE)pars.GetInt("gameState");

        Debug.Log(message);
        return;
    }

    void ShowResult(SFSObject pars)
    {
        string message = pars.GetUtfString("message");

        // Same status rule as LoadState: a false status shows the message and stops before any
        // dice are read.
        if (!pars.GetBool("statusMini"))
        {
            ModalDialogInstance.Init().Show(message);
            return;
        }
        var Dices = pars.GetIntArray("MiniTaiXiuDices").ToList();

        string textDices = string.Empty;
        int sumDice = 0;
        // Builds the dice text with a comma and space after each value, so dice 2, 5 and 6 give
        // "2, 5, 6, ".
        for (int i = 0; i < Dices.Count; i++)
        {
            sumDice += Dices[i];
            textDices += string.Format("{0}, ", Dices[i]);
        }

        // The sum alone picks the label. Dice 2, 5 and 6 sum to 13, which is over 10, so the label
        // is TÀI; dice 1, 4 and 5 sum to exactly 10, so it is XỈU.
        if (sumDice > 10)
        {
            message = "TÀI";
        }
        else
        {
            message = "XỈU";
        }
        double soTienCuoc = pars.GetDouble("mucCuoc");
        double cash = pars.GetDouble("cash");
        double userCash = pars.GetDouble("userCash");
        // The server's message has been replaced by the label, so the modal shows only the label
        // and the dice.
        Debug.Log(message + "\nquay được: " + textDices + "\nmức cược " + soTienCuoc + "\nKết quả: " + message + "\nĐược " + cash + " xu" + "\nSố tiền hiện có " + userCash);
        ModalDialogInstance.Init().Show(message + "\n" + textDices);
    }

    private enum GAME_STATE
    {
        STARTING, PLAYING, FINISHING
    }

    private enum DAT_CUA
    {
        CHUA_DAT, TAI, XIU
    }
}
