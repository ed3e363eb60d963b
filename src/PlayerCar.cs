using UnityEngine;

public class PlayerCar : MonoBehaviour
{
	public GyroManage myGyro;
	public CarPhysics carPhysics;
	private PlayerMove myMove;
	private InputClavier myClavier;
	private InputTactil myTactil;

	void Awake()
	{
		Config.MyPlayer = this;
		myGyro = GetComponent<GyroManage>();
		carPhysics = GetComponent<CarPhysics>();
		myMove = GetComponent<PlayerMove>();
		myClavier = GetComponent<InputClavier>();
		myTactil = GetComponent<InputTactil>();
	}

	// the scene's controls are awake by now
	void Start()
	{
		myMove.StartMe();
		myClavier.StartMe();
		myTactil.StartMe();
	}

	// keyboard and mouse, or touch and tilt on mobile
	void Update()
	{
		if (Application.platform == RuntimePlatform.Android)
			myTactil.UpdateMe(myMove);
		else
			myClavier.UpdateMe(myMove);
	}
}
