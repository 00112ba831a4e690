/*
 * Shows queued text-input dialogs one at a time. Show adds a message to the queue of the single
 * live instance. Update shows the next queued message whenever none is current, and hides the
 * panel once the queue is empty. The OK button, the close button or Escape ends the dialog through
 * FinishMsgDialog, which passes the response and the input label's text to the callback and then
 * moves straight to the next message. The instance must be awake before Show is called, and its
 * panel, scale parent, title label and both buttons must be assigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Receives whether the dialog ended with OK or CANCEL, along with the text read from the input
/// label at that moment.
/// </summary>
public delegate void AVTextInputBoxHandler(AVTextInputBoxResponse response, string textString);

public class AVTextInputBox : MonoBehaviour
{
	public class AVTextInputBoxMessage
	{
		public string Title;
		public string DefaultText;
		public AVTextInputBoxType MsgType;
        public AVTextInputBoxHandler CallBack;
		public int MaxLength;
	}

	/// <summary>
	/// Set in Awake and cleared in OnDestroy; Show and IsShowingDialog work only while an instance
	/// is alive.
	/// </summary>
	private static AVTextInputBox _Instance = null;	
	/// <summary>
	/// Non-null exactly while a dialog is open; Update only dequeues when this is null.
	/// </summary>
	private AVTextInputBoxMessage m_CurrentMessage = null;
	private Queue<AVTextInputBoxMessage> m_MessageBoxQueue = new Queue<AVTextInputBoxMessage>();

	public GameObject PanelParent;
	public GameObject ScaleParent;
	public Text MainTextLabel;
	public Text InputTextLabel;
	public InputField InputTextField;
	public Button ButtonClose;
	public Button ButtonOk;

	private void Awake()
	{
		_Instance = this;
	}
	private void OnDestroy()
	{
		_Instance = null;
	}
	private void Start () 
	{
		// Listeners are attached once, and only if every required reference is set.
		if(CanMsgBoxShow())
		{
			ButtonClose.onClick.AddListener(ButtonNo_OnClick);
			ButtonOk.onClick.AddListener(ButtonOk_OnClick);
		}
	}
	private void Update()
	{
		if (m_CurrentMessage == null)
		{
			if (m_MessageBoxQueue.Count > 0)
			{
				ShowMsgDialog(m_MessageBoxQueue.Dequeue());
			}
			else
			{
				if (PanelParent != null && PanelParent.activeSelf)
				{
					PanelParent.SetActive(false);
				}
			}
		}
		else
		{
            // Escape answers OK for an OK dialog and CANCEL for a YES_NO dialog; any other type
            // answers OK.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
				switch (m_CurrentMessage.MsgType)
				{
					case AVTextInputBoxType.OK:
                        ButtonOk_OnClick();
						break;
					case AVTextInputBoxType.YES_NO:
						ButtonNo_OnClick();
						break;
					default:
						ButtonOk_OnClick();
						break;
				}
            }
		}
	}
	private void ShowMsgDialog(AVTextInputBoxMessage message)
	{
		if (CanMsgBoxShow())
		{
            m_CurrentMessage = message;

			PanelParent.SetActive(true);
			MainTextLabel.text = message.Title;
			InputTextField.text = message.DefaultText;
			InputTextField.characterLimit = Mathf.Max(0, message.MaxLength);

			// OK shows only the OK button and YES_NO shows only the close button. Other types keep
			// whichever buttons the previous dialog left visible.
			switch (message.MsgType)
			{
				case AVTextInputBoxType.OK:
					SetMsgBoxAsTypeOK();
					break;
				case AVTextInputBoxType.YES_NO:
					SetMsgBoxAsTypeYesNo();
					break;
				default:
					break;
			}
			StartCoroutine(AnimateMsgBox());
		}
	}
	private void SetMsgBoxAsTypeOK()
	{
		ButtonClose.gameObject.SetActive(false);
		ButtonOk.gameObject.SetActive(true);
	}
	private void SetMsgBoxAsTypeYesNo()
	{
		ButtonOk.gameObject.SetActive(false);
		ButtonClose.gameObject.SetActive(true);
	}
	private IEnumerator AnimateMsgBox()
	{
		ScaleParent.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
		Hashtable hash = new Hashtable();
		hash.Add("x", 1);
		hash.Add("y", 1);
		hash.Add("z", 1);
		hash.Add("time", 0.3f);

		ScaleParent.transform.localScale = new Vector3(1, 1, 1);
        
        yield break;
	}
	private void FinishMsgDialog(AVTextInputBoxResponse response)
	{
		// Call the callback function
		if(m_CurrentMessage.CallBack != null)
		    m_CurrentMessage.CallBack(response, InputTextLabel.text);
        
	    // Showing the next message here, instead of waiting for Update, swaps dialogs without
	    // closing the panel between them.
	    if (m_MessageBoxQueue.Count > 0)
	    {
	        ShowMsgDialog(m_MessageBoxQueue.Dequeue());
	    }
        else
        {
	        m_CurrentMessage = null;
	        if (PanelParent.activeSelf)
	        {
	            PanelParent.SetActive(false);
	        }
        }
	}
	private void ButtonNo_OnClick()
	{
		FinishMsgDialog(AVTextInputBoxResponse.CANCEL);
	}
	private void ButtonOk_OnClick()
	{
		FinishMsgDialog(AVTextInputBoxResponse.OK);
    }
    public static void Show(string title, string defaultText, AVTextInputBoxType type, AVTextInputBoxHandler callbackHandle, int maxLength = -1)
	{
		if (_Instance != null)
		{
			if( _Instance.CanMsgBoxShow() )
			{
				_Instance.m_MessageBoxQueue.Enqueue(new AVTextInputBoxMessage()
				{
					Title = title.ToUpper(),
					DefaultText = defaultText,
					MsgType = type,
					CallBack = callbackHandle,
					MaxLength = maxLength
				});
			}
            // Fail safe, if could not show msg box but may have a callback function
            else if( callbackHandle != null )
            {
                // With references missing the dialog can never appear, so the callback runs at
                // once with empty text: OK for an OK dialog, CANCEL for any other type.
                Debug.LogWarning( "AVTextInputBox: Show() - Could not show message box so invoking function" );
                if(type == AVTextInputBoxType.OK)
                {
                    callbackHandle(AVTextInputBoxResponse.OK, string.Empty);
                }
                else
                {
                    callbackHandle(AVTextInputBoxResponse.CANCEL, string.Empty);
                }
            }
		}
        else
        {
			Debug.LogWarning("AVTextInputBox: Show() - _Instance is null!!!");
        }
	}

	// Returns if Dialog is already being shown
	public static bool IsShowingDialog()
	{
		if( _Instance != null )
		{
			return _Instance.m_CurrentMessage != null;
		}
		return false;
	}
	private bool CanMsgBoxShow()
	{
		if(PanelParent == null)
		{
			Debug.LogWarning("AVTextInputBox: PanelParent is null");
			return false;
		}
		if(ScaleParent == null)
		{
			Debug.LogWarning("AVTextInputBox: ScaleParent is null");
			return false;
		}
		if(MainTextLabel == null)
		{
			Debug.LogWarning("AVTextInputBox: MainTextLabel is null");
			return false;
		}
		if(ButtonClose == null)
		{
			Debug.LogWarning("AVTextInputBox: ButtonNo is null");
			return false;
		}
		if(ButtonOk == null)
		{
			Debug.LogWarning("AVTextInputBox: ButtonOk is null");
			return false;
		}
		return true;
	}
}
