/*
 * Holds a single user id string as a plain data object.
 */
using UnityEngine;

[SerializeField]
public class JsonVipSaving
{
    public string userId;
}
