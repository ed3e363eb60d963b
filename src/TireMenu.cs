/*
 * Runs the tire picker in the same way as the smoke colour menu. An unlocked tire is saved to
 * Config.TIRE and fitted to the car. A locked one is only fitted as a preview, with the Unlock and
 * Buy buttons moved level with its entry. Unlocking spends CoinNeeded coins, stores the "iap-tire"
 * key for that ID and then saves the tire as the current one.
 */
using UnityEngine;
using UnityEngine.UI;

public class TireMenu : MonoBehaviour
{

    public CamGarage myGarage;
    public TireOne[] allTires;
    public GameObject UnlockBT;
    public GameObject BuyBT;

    public int SelectedTire;

    private void OnEnable()
    {
        RefreshUI();
    }

    private void RefreshUI()
    {
        foreach (TireOne t in this.allTires)
        {
            t.RefreshUI();
        }
        UnlockBT.SetActive(false);
        BuyBT.SetActive(false);

    }

    public void OnClickTire(int i)
    {
        // Stored first, because OnClickUnlockBT and SaveTire read SelectedTire later.
        SelectedTire = i;
        myGarage.audioClic.Play();
        if (allTires[i].isAvailable())
        {
            SaveTire();
            myGarage.ChangeTire(Config.TIRE);
        }
        else
        {
            UnlockBT.SetActive(true);
            BuyBT.SetActive(true);
            Vector3 pos = UnlockBT.GetComponent<RectTransform>().position;
            pos.y = allTires[i].GetComponent<RectTransform>().position.y;
            UnlockBT.GetComponent<RectTransform>().position = pos;

            pos = BuyBT.GetComponent<RectTransform>().position;
            pos.y = allTires[i].GetComponent<RectTransform>().position.y;
            BuyBT.GetComponent<RectTransform>().position = pos;
            // A locked tire is fitted only as a preview; Config.TIRE keeps the last saved tire.
            myGarage.ChangeTire(allTires[i].ID);
        }
    }

    public void OnClickUnlockBT()
    {
        myGarage.audioClic.Play();
        int nb = allTires[SelectedTire].CoinNeeded;
        // The unlock goes through only when the balance covers the price; otherwise only the toast
        // is shown.
        if (Config.COINS >= nb)
        {
            Config.COINS -= nb;
            myGarage.RefreshCoinUI();
            PlayerPrefs.SetInt("coins", Config.COINS);
            allTires[SelectedTire].RefreshUI();
            PlayerPrefs.SetInt("iap-tire" + allTires[SelectedTire].ID, 1);
            SaveTire();
            RefreshUI();
            Config.myToast.showToast("Tire unlocked !");
        }
        else
        {
            Config.myToast.showToast("You have not enough Coins");
        }
    }

    private void SaveTire()
    {
        UnlockBT.SetActive(false);
        BuyBT.SetActive(false);
        // The tire's own ID is stored, not its index in allTires.
        Config.TIRE = allTires[SelectedTire].ID;
        PlayerPrefs.SetInt("tire", Config.TIRE);
        PlayerPrefs.Save();
    }

}
