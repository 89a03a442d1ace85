/*
 * Carries a user id and an avatar string as public fields.
 */
using UnityEngine;
 [SerializeField]
 public class avatarJsonBody
    {
		public string userId;
		public string avatar;
    }
