/*
 * Describes one tire entry: it is free when CoinNeeded is 0 or once its "iap-tire" key for this ID
 * is saved as non-zero, and its price label shows only while it is locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class TireOne : MonoBehaviour
{
    public int ID;
    public int CoinNeeded;
    public GameObject goPrice;
    public Text txtPrice;

    public void RefreshUI()
    {
        if (this.isAvailable())
        {
            goPrice.SetActive(false);
        }
        else
        {
            goPrice.SetActive(true);
        }
        txtPrice.text = CoinNeeded.ToString();
    }

    public bool isAvailable()
    {
        if (CoinNeeded == 0 || PlayerPrefs.GetInt("iap-tire" + ID,0 ) != 0)
        {
            return true;
        }
        return false;
    }

}
