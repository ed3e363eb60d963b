/*
 * Button handler that loads the scene named Menu; Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DebugLoadingTime : MonoBehaviour
{
	void Start ()
	{
	}
	
	void Update ()
	{
	}

	public void OnClick()
	{

		SceneManager.LoadScene("Menu");

	}
}
