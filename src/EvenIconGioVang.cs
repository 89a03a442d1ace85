/*
 * Shows one event icon in one of two ways: a per-second countdown coroutine that also copies its
 * text to any object named txtTimeGioVang and hides the icon at zero, or a fixed start time
 * together with stored content and type. A click opens the shared event panel with those stored
 * values.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EvenIconGioVang : MonoBehaviour {
	public Text txtTitle;
	public Text txtTime;
	public string txtContent;
	public string eventKieu;
	public double timeStartEven;
	private string eventID;
	private System.TimeSpan deltaTimeEvent;

	/// <summary>
	/// Run via StartCoroutine; a delTime of 0:00:03 shows 0h:0m:2s, 0h:0m:1s, 0h:0m:0s, then
	/// deactivates the icon. A zero or negative span skips the loop and leaves txtTime unchanged.
	/// </summary>
	public IEnumerator ShowIconEven(string title,System.TimeSpan delTime,string id) {
		txtTitle.text=title;
		deltaTimeEvent=delTime;
		eventID=id;
		while (deltaTimeEvent > new System.TimeSpan (0, 0, 0)) {
			yield return new WaitForSeconds(1);
			deltaTimeEvent=deltaTimeEvent.Add(new System.TimeSpan(0,0,-1));
			// Values are not zero-padded, and Hours excludes whole days.
			txtTime.text=deltaTimeEvent.Hours.ToString()+"h:"+deltaTimeEvent.Minutes.ToString()+"m:"+deltaTimeEvent.Seconds.ToString()+"s";
			if(GameObject.Find("txtTimeGioVang")!=null)
			{
				GameObject.Find("txtTimeGioVang").GetComponent<Text>().text=txtTime.text;
			}
			if (deltaTimeEvent <= new System.TimeSpan (0, 0, 0))
			{
				gameObject.SetActive(false);
				break;
			}
		}
	}
	public void ShowIconEventBefore(string title,string content,System.DateTime time,string id,string eventType)
	{
		txtTitle.text=title;
		txtContent=content;
		eventKieu=eventType;
		eventID=id;
		// This shows the time frame's start time, not a countdown.
		txtTime.text=time.Hour.ToString ()+"h:"+time.Minute.ToString()+"m:"+time.Second.ToString()+"s";
	}
	public void btnIconGioVang_Onclick()
	{
		Syrevia.HUDCanvas.Instance.EventContenPanal.SetActive(true);
		LoadEventContent l = Syrevia.HUDCanvas.Instance.EventContenPanal.gameObject.GetComponent<LoadEventContent> ();
		// txtContent and eventKieu are set only by ShowIconEventBefore, so after the countdown
		// path alone they keep their earlier values.
		l.setTextEvent (txtTitle.text, txtContent, eventKieu, string.Empty);
	}
}
