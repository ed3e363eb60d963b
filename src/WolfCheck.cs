/*
 * Checkpoint chained to the next by nextId, with arrival radius minDistanceOK.
 */
using UnityEngine;

public class WolfCheck : MonoBehaviour
{
    public WolfCheck nextId;
    public float minDistanceOK = 10;


}
