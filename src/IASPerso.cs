/*
 * Empty MonoBehaviour with only an explicit parameterless constructor and no behaviour of its own.
 */
using UnityEngine;

public class IASPerso : MonoBehaviour
{
	
	public IASPerso()
	{
		
	}

}
