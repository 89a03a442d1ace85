/*
 * Holds three Text fields, wired in the inspector, for one SMS row.
 */
using UnityEngine;
using UnityEngine.UI;
public class SMSItem : MonoBehaviour
{
    public Text menhGia;
    public Text CuPhap;
    public Text tienQuyDoi;
}
