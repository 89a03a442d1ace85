using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace TELRINIA.UI.Prefaps
{
	/// <summary>
	///     Moves this game object up while a focused input field would be
	///     hidden behind the on-screen keyboard, and puts it back afterwards.
	/// </summary>
	public class InputFieldOnScreen : MonoBehaviour
	{
		private InputField p_currentInput;
		private Vector3 p_originalPosition;
		private Coroutine p_moveTheViewUp;
		
		#region MonoBehaviour methods
		
		void Start()
		{
			p_currentInput = null;
		}
		
		void Update()
		{
			if (p_currentInput != null)
			{
				if (!p_currentInput.isFocused)
				{
					// A move still waiting for the keyboard is stopped, so it cannot lift the restored view.
					if (p_moveTheViewUp != null) StopCoroutine(p_moveTheViewUp);
					transform.position = p_originalPosition;
					p_currentInput = null;
				}
			}
			else
			{
				// A new field is only looked for while none is tracked, so each focus moves the
				// view at most once.
				GameObject selected = EventSystem.current.currentSelectedGameObject;
				if (selected != null)
				{
					InputField input = selected.GetComponent<InputField>();
					if (input != null && input.isFocused)
					{
						// Saved before any move so Update can restore it once focus is lost.
						p_originalPosition = transform.position;
						p_currentInput = input;
						
						RectTransform inputTransform = input.transform as RectTransform;
						Vector3 bottomLeft = inputTransform.TransformPoint(inputTransform.rect.min);
						
						// Start the coroutine to check if the keyboard has been shown,
						// and then move the view up (if required)
						
						p_moveTheViewUp = StartCoroutine(MoveTheViewUp(input, bottomLeft.y));
					}
				}
			}
		}
		
		#endregion
		
		#region Private methods
		
		private System.Collections.IEnumerator MoveTheViewUp(InputField input, float posY)
		{
			int keyboardHeight = 0;
			float waitTime     = 0;	// Just to make sure, we want to try it for no more than .5s
			
			// Poll the keyboard height - keep trying until the keyboard has been shown
			
			while (keyboardHeight == 0 && waitTime < 0.5f)
			{
				yield return new WaitForSeconds(0.1f);
				waitTime += 0.1f;
			
				using (AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					using AndroidJavaObject activity   = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
					using AndroidJavaObject unityPlayer= activity.Get<AndroidJavaObject>("mUnityPlayer");
		
					using AndroidJavaObject view = unityPlayer.Call<AndroidJavaObject>("getView");
				
					using (AndroidJavaObject rect = new AndroidJavaObject("android.graphics.Rect"))
					{
						view.Call("getWindowVisibleDisplayFrame", rect);
						// Reads as zero until the keyboard shrinks the visible frame; after five
						// polls (0.5s) the last reading is used, even if still zero.
						keyboardHeight = Screen.height - rect.Call<int>("height");
					}
				}
			}
			
			// The keyboard height in pixels becomes a world Y through the main camera.
			float topKeyBoardY = Camera.main.ScreenToWorldPoint(new Vector3(0, keyboardHeight)).y;
			
			// If the object will be hidden behind the keyboard, bring it up!
			float deltaY = 1.4f + topKeyBoardY - posY;
			if (deltaY > 0)
			{
				transform.Translate(0, deltaY, 0);
			}
		}
		
		#endregion
	}
}
