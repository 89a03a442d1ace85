using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using TELRINIA.Entities;
using TELRINIA.UI.Prefaps;
using TELRINIA.Utility;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Syrevia
{
    /// <summary>
    /// Shared helpers: the HTTP API calls, number texts and small tweens.
    /// </summary>
    public static class Commons
    {
        public enum URLEndpoint { Main, Blaze }

        static string Url(URLEndpoint endpoint, string path)
        {
            string root = endpoint == URLEndpoint.Main ? Config.MAIN_API_URL : Config.BLAZE_API_URL;
            return root.TrimEnd('/') + "/" + path.TrimStart('/');
        }

        /// <summary>
        /// GET of the path with the parameters as URL-escaped query string.
        /// </summary>
        public static IEnumerator GetDataAPI(URLEndpoint endpoint, string path, Dictionary<string, string> parameters, Action<UnityWebRequest> callback)
        {
            string url = Url(endpoint, path);
            if (parameters != null && parameters.Count > 0)
            {
                List<string> query = new List<string>();
                foreach (KeyValuePair<string, string> p in parameters)
                {
                    query.Add(Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? string.Empty));
                }
                url += "?" + string.Join("&", query);
            }
            UnityWebRequest www = UnityWebRequest.Get(url);
            yield return www.SendWebRequest();
            callback(www);
        }

        /// <summary>
        /// POST of a JSON body to the Main API; the token (or checksum) goes in the Authorization header.
        /// </summary>
        public static IEnumerator PostData(string path, string jsonBody, string token, Action<UnityWebRequest> callback)
        {
            return Post(URLEndpoint.Main, path, jsonBody, token, callback);
        }

        public static IEnumerator PostDataBlaze(string path, string jsonBody, string token, Action<UnityWebRequest> callback)
        {
            return Post(URLEndpoint.Blaze, path, jsonBody, token, callback);
        }

        static IEnumerator Post(URLEndpoint endpoint, string path, string jsonBody, string token, Action<UnityWebRequest> callback)
        {
            UnityWebRequest www = UnityWebRequest.Post(Url(endpoint, path), jsonBody, "application/json");
            if (!string.IsNullOrEmpty(token))
            {
                www.SetRequestHeader("Authorization", token);
            }
            yield return www.SendWebRequest();
            callback(www);
        }

        [Serializable]
        class SignInBody
        {
            public string username;
            public string password;
        }

        /// <summary>
        /// Account login. The callers pass the password already MD5-hashed. On an error the
        /// result's messages hold the server's messages or the transport error.
        /// </summary>
        public static IEnumerator SignIn(string userName, string password, Action<SvcUserResult> callback)
        {
            string json = JsonUtility.ToJson(new SignInBody { username = userName, password = password });
            yield return PostData("user/login", json, null, www =>
            {
                SvcUserResult result = null;
                string text = www.downloadHandler != null ? www.downloadHandler.text : null;
                if (!string.IsNullOrEmpty(text))
                {
                    try
                    {
                        result = JsonUtility.FromJson<SvcUserResult>(text);
                    }
                    catch (Exception)
                    {
                        result = null;
                    }
                }
                if (result == null)
                    result = new SvcUserResult();
                if (result.messages == null)
                    result.messages = new List<string>();
                if (!string.IsNullOrEmpty(www.error) && result.messages.Count == 0)
                    result.messages.Add(www.error);
                callback(result);
            });
        }

        /// <summary>
        /// Downloads an image into a texture; the result's texture is null on failure.
        /// </summary>
        public static IEnumerator Load(string url, Action<LoadResult> callback)
        {
            LoadResult result = new LoadResult();
            if (!string.IsNullOrEmpty(url))
            {
                WWW www = new WWW(url);
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                    result.texture = www.texture;
            }
            callback(result);
        }

        /// <summary>
        /// An "http" url is downloaded; any other is a Resources sprite path.
        /// </summary>
        public static IEnumerator LoadImage(Image img, string url)
        {
            if (img == null || string.IsNullOrEmpty(url))
                yield break;
            if (!url.ToLower().StartsWith("http"))
            {
                Sprite sprite = Resources.Load<Sprite>(url);
                if (sprite != null)
                    img.sprite = sprite;
                yield break;
            }
            Texture2D tex = null;
            yield return Load(url, r => tex = r.texture as Texture2D);
            if (tex != null && img != null)
                img.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }

        /// <summary>
        /// Thousands grouped with ',' (invariant culture), so double.Parse reads it back.
        /// </summary>
        public static string GetFriendlyNumber(double number)
        {
            return number.ToString("#,##0", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Counts the text from one value to the other over the time, ending on the target.
        /// Without displayZero a value of 0 shows as an empty text. The first step is already one frame
        /// along, so a count up from "0" never blanks a text the mini games parse back.
        /// </summary>
        public static IEnumerator CurrencyChange(Text txt, double from, double to, float time, bool displayZero = false)
        {
            for (float elapsed = Time.deltaTime; elapsed < time; elapsed += Time.deltaTime)
            {
                txt.text = CurrencyText(from + (to - from) * (elapsed / time), displayZero);
                yield return null;
            }
            txt.text = CurrencyText(to, displayZero);
        }

        static string CurrencyText(double value, bool displayZero)
        {
            value = Math.Round(value);
            return value == 0 && !displayZero ? string.Empty : GetFriendlyNumber(value);
        }

        /// <summary>
        /// Fill of the countdown ring = remaining / total.
        /// </summary>
        public static void TimerCountDown(Image img, float total, float remain)
        {
            img.fillAmount = total > 0 ? Math.Max(0f, Math.Min(1f, remain / total)) : 0f;
        }

        /// <summary>
        /// Moves (world position) and scales the object over the time. bReverse eases out instead
        /// of moving linearly.
        /// </summary>
        public static IEnumerator MoveObjectToPos(GameObject go, Vector3 toPos, Vector3 toScale, float fTweenTime, bool bReverse = false)
        {
            return Tween(go, go.transform.position, toPos, toScale, fTweenTime, bReverse, false);
        }

        public static IEnumerator MoveObjectToLocalPos(GameObject go, Vector3 toPos, Vector3 toScale, float fTweenTime, bool bReverse, bool bLocalTween = true)
        {
            Vector3 from = bLocalTween ? go.transform.localPosition : go.transform.position;
            return Tween(go, from, toPos, toScale, fTweenTime, bReverse, bLocalTween);
        }

        /// <summary>
        /// bLocalTween: the positions are local ones; otherwise world positions.
        /// </summary>
        public static IEnumerator MoveObjectToLocalPos(GameObject go, Vector3 fromPos, Vector3 toPos, Vector3 toScale, float fTweenTime = 0.3f, bool bReverse = true, bool bLocalTween = true)
        {
            return Tween(go, fromPos, toPos, toScale, fTweenTime, bReverse, bLocalTween);
        }

        static IEnumerator Tween(GameObject go, Vector3 fromPos, Vector3 toPos, Vector3 toScale, float time, bool easeOut, bool local)
        {
            Transform t = go.transform;
            Vector3 fromScale = t.localScale;
            float elapsed = 0;
            while (elapsed < time)
            {
                float k = elapsed / time;
                if (easeOut)
                    k = 1 - (1 - k) * (1 - k);
                SetPos(t, Lerp(fromPos, toPos, k), local);
                t.localScale = Lerp(fromScale, toScale, k);
                yield return null;
                elapsed += Time.deltaTime;
            }
            SetPos(t, toPos, local);
            t.localScale = toScale;
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float k)
        {
            return new Vector3(a.x + (b.x - a.x) * k, a.y + (b.y - a.y) * k, a.z + (b.z - a.z) * k);
        }

        static void SetPos(Transform t, Vector3 pos, bool local)
        {
            if (local)
                t.localPosition = pos;
            else
                t.position = pos;
        }

        /// <summary>
        /// Display name of a game room in the winner broadcasts.
        /// </summary>
        public static string GetRoomName(string roomName)
        {
            switch (roomName)
            {
                case "Diamond":
                    return "Công Thành";
                case "HoaQua":
                    return "Trộm Đào Tiên";
                case "AiCap":
                    return "Mở Quà";
                case "TaiXiu":
                    return "Tài Xỉu";
                default:
                    return roomName ?? string.Empty;
            }
        }

        /// <summary>
        /// The jar values of a list like "[1000,2000,3000]"; at least three values, 0 for missing ones.
        /// </summary>
        public static List<double> SplitJar(string value)
        {
            List<double> jars = new List<double>();
            foreach (string s in (value ?? string.Empty).Trim('[', ']', ' ').Split(','))
            {
                double d;
                if (double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    jars.Add(d);
            }
            while (jars.Count < 3)
                jars.Add(0);
            return jars;
        }

        /// <summary>
        /// Shows the message on the text for three seconds, then clears it.
        /// </summary>
        public static IEnumerator showReportText(Text txt, string message)
        {
            txt.gameObject.SetActive(true);
            txt.text = message;
            yield return new WaitForSeconds(3f);
            if (txt.text == message)
                txt.text = string.Empty;
        }

        /// <summary>
        /// Guest players are asked to log in or register on the HUD's panels.
        /// </summary>
        public static void needLogin()
        {
            ModalDialogInstance.Init().Show("THÔNG BÁO", "Bạn cần đăng nhập tài khoản để sử dụng chức năng này!",
                "ĐĂNG KÝ", () => HUDCanvas.Instance.load_scene_dangky(),
                "ĐĂNG NHẬP", () => HUDCanvas.Instance.load_scene_login());
        }

        public static void OpenCall()
        {
            Application.OpenURL("tel://" + Config.KW_CONTACT_PHONE);
        }
    }
}
