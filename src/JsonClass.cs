/*
 * Serializable data shapes for ad configuration: a file holds slots, a slot holds ads, and each ad
 * tracks its texture, install, download and update state. JsonFileData and JsonSlotData mirror a
 * raw listing whose lower-case field names hold slot id, update time, active flag and the two
 * URLs.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class AdJsonFileData
{
	public List<AdSlotData> slotInts = new List<AdSlotData>();

	public AdJsonFileData(List<AdSlotData> newSlotIntsData = null)
	{
		// A null argument becomes an empty list, so callers can iterate slotInts without checking
		// for null.
		slotInts = ((newSlotIntsData != null) ? newSlotIntsData : new List<AdSlotData>());
	}
}

[Serializable]
public class AdSlotData
{
	public int slotInt;

	public int lastSlotId;

	public List<AdData> advert = new List<AdData>();

	/// <summary>
	/// slotInt defaults to -1, and a null advert list becomes empty.
	/// </summary>
	public AdSlotData(int newSlotInt = -1, List<AdData> newAdvert = null)
	{
		slotInt = newSlotInt;
		advert = ((newAdvert != null) ? newAdvert : new List<AdData>());
	}
}

[Serializable]
public class AdData
{
	public char slotChar;

	public string fileName;

	public bool isTextureFileCached;

	public bool isTextureReady;

	public bool isInstalled;

	public bool isSelf;

	public bool isActive;

	public bool isDownloading;

	public long lastUpdated;

	public long newUpdateTime;

	public string imgUrl;

	public string adUrl;

	public string packageName;

	/// <summary>
	/// adTextureId starts at -1 so no texture is assumed before one is assigned.
	/// </summary>
	public int adTextureId = -1;

	public AdData(char inSlotChar = '\0')
	{
		slotChar = inSlotChar;
	}
}

[Serializable]
public class JsonFileData
{
	/// <summary>
	/// No constructor fills these lists, so they stay null until something assigns them.
	/// </summary>
	public List<JsonSlotData> slots;

	public List<JsonSlotData> containers;
}

[Serializable]
public class JsonSlotData
{
	public string slotid;

	public long updatetime;

	public bool active;

	public string adurl;

	public string imgurl;
}
