using UnityEngine;

public class PlayerCar : MonoBehaviour
{
	public GyroManage myGyro;
	public CarPhysics carPhysics;

	void Awake()
	{
		Config.MyPlayer = this;
		myGyro = GetComponent<GyroManage>();
		carPhysics = GetComponent<CarPhysics>();
	}
}
