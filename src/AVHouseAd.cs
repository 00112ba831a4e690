/*
 * The house adverts AVHouseAdManager reads from its XML feed, and the slots it groups them into.
 * An AVHouseAd is one <ad> element: where it shows (slotId), the version of its picture
 * (updateTime, part of the cached image's file name), the link it opens, the picture's URL and,
 * once downloaded or read from the cache, the picture itself. An AVHouseAdSlot holds the adverts
 * of one slot and hands them out in turn.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Raised when the advert list has been read anew (from the cache or the server).
/// </summary>
public delegate void EventAdData();

/// <summary>
/// Raised with an advert's slot id once its picture is loaded.
/// </summary>
public delegate void EventAdImage(string slotId);

public class AVHouseAd
{
	public string slotId;
	public int updateTime;
	public Texture2D image;
	/// <summary>
	/// Only active adverts have their picture downloaded.
	/// </summary>
	public bool active;
	/// <summary>
	/// A default advert is what its slot shows when none of its other adverts can be shown.
	/// </summary>
	public bool defaultAd;
	public string adURL;
	public string imageURL;
	public bool HD;
	public float x;
	public float y;
}

public class AVHouseAdSlot
{
	public string Name;
	public AVHouseAd DefaultAdvert;

	private List<AVHouseAd> m_Adverts = new List<AVHouseAd>();
	/// <summary>
	/// The index of the advert handed out last; -1 before the first.
	/// </summary>
	private int m_CurrentIndex = -1;

	public void AddAdvert(AVHouseAd advert)
	{
		this.m_Adverts.Add(advert);
	}

	/// <summary>
	/// Reverses the order in which the adverts are handed out.
	/// </summary>
	public void Reverse()
	{
		this.m_Adverts.Reverse();
	}

	/// <summary>
	/// Hands out the adverts in turn, starting again from the first after the last, skipping any
	/// that are inactive or have no picture yet. With none to show it returns DefaultAdvert
	/// (null when the slot has none).
	/// </summary>
	public AVHouseAd GetNextAdvert()
	{
		for (int i = 0; i < this.m_Adverts.Count; i++)
		{
			this.m_CurrentIndex = (this.m_CurrentIndex + 1) % this.m_Adverts.Count;
			AVHouseAd advert = this.m_Adverts[this.m_CurrentIndex];
			if (advert.active && advert.image != null)
			{
				return advert;
			}
		}
		return this.DefaultAdvert;
	}
}
