// Stand-in for the cross-promotion banner plugin (IAS_Manager): prints each banner refresh.
using UnityEngine;

public static class IAS_Manager
{
	public static void RefreshBanners(int jsonFileId, int slotId, bool forceChange = false, System.Action onDone = null)
	{
		Debug.Log("IAS_Manager: RefreshBanners(" + jsonFileId + ", " + slotId + ", " + forceChange + ")");
		if (onDone != null)
			onDone();
	}
}
