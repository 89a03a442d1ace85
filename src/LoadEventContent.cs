/*
 * Shows an event's title and body in the HUD's event panel, called when a banner without a link is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Event text panel (HUDCanvas.EventContenPanal).
/// </summary>
public class LoadEventContent : MonoBehaviour
{
    public Text txtTitle;
    public Text txtContent;

    /// <summary>
    /// Each call replaces both texts, so the panel shows only the latest event.
    /// </summary>
    public void setTextEvent(string title, string content, string eventType, string eventId)
    {
        txtTitle.text = title;
        txtContent.text = content;
    }
}
