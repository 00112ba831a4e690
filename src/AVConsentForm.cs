/*
 * Asks the player whether ads may be personalised and keeps the answer. Show opens the consent
 * panel (its text set to the question); the panel's Yes and No buttons call YesBtn_OnClick and
 * NoBtn_OnClick. An instance with no panel assigned (the bare one Singleton creates when the
 * scene has none) asks the same question through AVMsgBox instead, whose YES and NO answer it.
 * An answer is saved in PlayerPrefs, marks consent as picked, closes the panel and raises
 * ConsentSet with whether personalised ads are allowed. Keep the component on an active object
 * (Singleton finds it with FindObjectOfType) and the panel on an object of its own.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AVConsentForm : MonoBehaviour
{
	private const string CONSENT_TITLE = "Your Data";
	private const string CONSENT_QUESTION = "Can we use your data to show you ads that are personalised to you?";

	/// <summary>
	/// Raised on every answer with whether personalised ads are now allowed.
	/// </summary>
	public static event Action<bool> ConsentSet;

	public GameObject panel;
	public Text questionText;

	/// <summary>
	/// The player's region is unknown here (no location lookup is made), so every player is
	/// treated as possibly being in the EEA and is asked.
	/// </summary>
	public static bool isInEEAOrUnknown
	{
		get
		{
			return true;
		}
	}

	public static bool HasPickedConsent
	{
		get
		{
			return PlayerPrefs.GetInt("AVHasPickedConsent", 0) == 1;
		}
		private set
		{
			PlayerPrefs.SetInt("AVHasPickedConsent", value ? 1 : 0);
		}
	}

	/// <summary>
	/// False until the player answers yes.
	/// </summary>
	public static bool PersonalisedAdsAllowed
	{
		get
		{
			return PlayerPrefs.GetInt("AVPersonalisedAdsAllowed", 0) == 1;
		}
		private set
		{
			PlayerPrefs.SetInt("AVPersonalisedAdsAllowed", value ? 1 : 0);
		}
	}

	public void Show()
	{
		if (this.panel != null)
		{
			if (this.questionText != null)
			{
				this.questionText.text = CONSENT_QUESTION;
			}
			this.panel.SetActive(true);
		}
		else
		{
			AVMsgBox.Show(CONSENT_TITLE, CONSENT_QUESTION, AVMsgBoxType.YES_NO, this.MsgBox_OnResponse);
		}
	}

	public void YesBtn_OnClick()
	{
		this.SetConsent(true);
	}

	public void NoBtn_OnClick()
	{
		this.SetConsent(false);
	}

	private void MsgBox_OnResponse(AVMsgBoxResponse response)
	{
		this.SetConsent(response == AVMsgBoxResponse.YES);
	}

	private void SetConsent(bool allowed)
	{
		AVConsentForm.PersonalisedAdsAllowed = allowed;
		AVConsentForm.HasPickedConsent = true;
		PlayerPrefs.Save();
		if (this.panel != null)
		{
			this.panel.SetActive(false);
		}
		if (AVConsentForm.ConsentSet != null)
		{
			AVConsentForm.ConsentSet(allowed);
		}
	}
}
