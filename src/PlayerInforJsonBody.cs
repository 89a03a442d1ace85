/*
 * Plain data holder for a player's userId, phone, email, code, dob and an integer sex value.
 */
using Facebook.MiniJSON;
using Syrevia;
using TELRINIA.Utility;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

[SerializeField]
public class PlayerInforJsonBody
{
    public string userId, phone, email, code, dob;
    public int sex;
}
