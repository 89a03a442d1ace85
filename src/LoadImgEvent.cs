using Syrevia;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Event banner (Resources "Prefaps/Sales/BtnAds"). A click opens the event's link, or, without
/// one, its text in the HUD's event panel.
/// </summary>
public class LoadImgEvent : MonoBehaviour
{
    private string title, content, eventType, url;

    public void SetEvent(string title, string content, string eventType, string url, int priority)
    {
        this.title = title;
        this.content = content;
        this.eventType = eventType;
        this.url = url;
        Button btn = GetComponent<Button>();
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(OpenEvent);
    }

    private void OpenEvent()
    {
        if (!string.IsNullOrEmpty(url))
        {
            Application.OpenURL(url);
            return;
        }
        HUDCanvas.Instance.EventContenPanal.SetActive(true);
        HUDCanvas.Instance.EventContenPanal.GetComponent<LoadEventContent>().setTextEvent(title, content, eventType, string.Empty);
    }
}
