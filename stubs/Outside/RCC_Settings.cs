// Stand-in for Realistic Car Controller's RCC_Settings: holds the driving behaviour setting.
using UnityEngine;

public class RCC_Settings
{
	public enum BehaviorType { Drift, Custom }

	private static RCC_Settings instance;

	public static RCC_Settings Instance
	{
		get
		{
			if (instance == null)
				instance = new RCC_Settings();
			return instance;
		}
	}

	private BehaviorType behavior = BehaviorType.Custom;

	public BehaviorType behaviorType
	{
		get { return behavior; }
		set
		{
			behavior = value;
			Debug.Log("RCC_Settings: behaviorType " + value);
		}
	}
}
