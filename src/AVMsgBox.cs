/*
 * Shows queued message dialogs one at a time. Show adds a message to the queue of the single live
 * instance. Update shows the next queued message whenever none is current, and hides the panel
 * once the queue is empty. The YES, NO and OK buttons, or Escape, end the dialog through
 * FinishMsgDialog, which passes the response to the callback and then moves straight to the next
 * message. The instance must be awake before Show is called, and its panel, both labels and all
 * three buttons must be assigned.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum AVMsgBoxType
{
	OK,
	YES_NO
}

public enum AVMsgBoxResponse
{
	YES,
	NO,
	OK
}

/// <summary>
/// Receives which button ended the dialog.
/// </summary>
public delegate void AVMsgBoxHandler(AVMsgBoxResponse response);

public class AVMsgBox : MonoBehaviour
{
	public class AVMsgBoxMessage
	{
		public string Title;
		public string Message;
		public AVMsgBoxType MsgType;
		public AVMsgBoxHandler CallBack;
	}

	/// <summary>
	/// Set in Awake and cleared in OnDestroy; Show and IsShowingDialog work only while an instance
	/// is alive.
	/// </summary>
	private static AVMsgBox _Instance = null;
	/// <summary>
	/// Non-null exactly while a dialog is open; Update only dequeues when this is null.
	/// </summary>
	private AVMsgBoxMessage m_CurrentMessage = null;
	private Queue<AVMsgBoxMessage> m_MessageBoxQueue = new Queue<AVMsgBoxMessage>();

	public GameObject PanelParent;
	public Text TitleTextLabel;
	public Text MessageTextLabel;
	public Button ButtonYes;
	public Button ButtonNo;
	public Button ButtonOk;

	private void Awake()
	{
		_Instance = this;
	}
	private void OnDestroy()
	{
		_Instance = null;
	}
	private void Start()
	{
		// Listeners are attached once, and only if every required reference is set.
		if (CanMsgBoxShow())
		{
			ButtonYes.onClick.AddListener(ButtonYes_OnClick);
			ButtonNo.onClick.AddListener(ButtonNo_OnClick);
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
			// Escape answers OK for an OK dialog and NO for a YES_NO dialog.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				switch (m_CurrentMessage.MsgType)
				{
					case AVMsgBoxType.OK:
						ButtonOk_OnClick();
						break;
					case AVMsgBoxType.YES_NO:
						ButtonNo_OnClick();
						break;
				}
			}
		}
	}
	private void ShowMsgDialog(AVMsgBoxMessage message)
	{
		if (CanMsgBoxShow())
		{
			m_CurrentMessage = message;

			PanelParent.SetActive(true);
			TitleTextLabel.text = message.Title;
			MessageTextLabel.text = message.Message;

			switch (message.MsgType)
			{
				case AVMsgBoxType.OK:
					SetMsgBoxAsTypeOK();
					break;
				case AVMsgBoxType.YES_NO:
					SetMsgBoxAsTypeYesNo();
					break;
			}
		}
	}
	private void SetMsgBoxAsTypeOK()
	{
		ButtonYes.gameObject.SetActive(false);
		ButtonNo.gameObject.SetActive(false);
		ButtonOk.gameObject.SetActive(true);
	}
	private void SetMsgBoxAsTypeYesNo()
	{
		ButtonOk.gameObject.SetActive(false);
		ButtonYes.gameObject.SetActive(true);
		ButtonNo.gameObject.SetActive(true);
	}
	private void FinishMsgDialog(AVMsgBoxResponse response)
	{
		if (m_CurrentMessage.CallBack != null)
			m_CurrentMessage.CallBack(response);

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
	private void ButtonYes_OnClick()
	{
		FinishMsgDialog(AVMsgBoxResponse.YES);
	}
	private void ButtonNo_OnClick()
	{
		FinishMsgDialog(AVMsgBoxResponse.NO);
	}
	private void ButtonOk_OnClick()
	{
		FinishMsgDialog(AVMsgBoxResponse.OK);
	}
	public static void Show(string title, string message, AVMsgBoxType type, AVMsgBoxHandler callbackHandle)
	{
		if (_Instance != null)
		{
			if (_Instance.CanMsgBoxShow())
			{
				_Instance.m_MessageBoxQueue.Enqueue(new AVMsgBoxMessage()
				{
					Title = title.ToUpper(),
					Message = message,
					MsgType = type,
					CallBack = callbackHandle
				});
			}
			// With references missing the dialog can never appear, so the callback runs at once:
			// OK for an OK dialog, NO for a YES_NO dialog.
			else if (callbackHandle != null)
			{
				Debug.LogWarning("AVMsgBox: Show() - Could not show message box so invoking function");
				if (type == AVMsgBoxType.OK)
				{
					callbackHandle(AVMsgBoxResponse.OK);
				}
				else
				{
					callbackHandle(AVMsgBoxResponse.NO);
				}
			}
		}
		else
		{
			Debug.LogWarning("AVMsgBox: Show() - _Instance is null!!!");
		}
	}
	private bool CanMsgBoxShow()
	{
		if (PanelParent == null)
		{
			Debug.LogWarning("AVMsgBox: PanelParent is null");
			return false;
		}
		if (TitleTextLabel == null)
		{
			Debug.LogWarning("AVMsgBox: TitleTextLabel is null");
			return false;
		}
		if (MessageTextLabel == null)
		{
			Debug.LogWarning("AVMsgBox: MessageTextLabel is null");
			return false;
		}
		if (ButtonYes == null)
		{
			Debug.LogWarning("AVMsgBox: ButtonYes is null");
			return false;
		}
		if (ButtonNo == null)
		{
			Debug.LogWarning("AVMsgBox: ButtonNo is null");
			return false;
		}
		if (ButtonOk == null)
		{
			Debug.LogWarning("AVMsgBox: ButtonOk is null");
			return false;
		}
		return true;
	}
}
