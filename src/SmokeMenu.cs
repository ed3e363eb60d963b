/*
 * Runs the smoke colour picker. Clicking an unlocked colour saves it to Config.COLORSMOKE and
 * PlayerPrefs and applies it to the garage car. Clicking a locked one previews it and moves the
 * Unlock and Buy buttons level with that entry. OnClickUnlockBT then spends coins, records the
 * unlock and saves the selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmokeMenu : MonoBehaviour
{
    public CamGarage myGarage;
    public SmokeColorOne[] allColors;
    public GameObject UnlockBT;
    public GameObject BuyBT;

    public int SelectedColor;
    

    private void OnEnable()
    {
        // Each time the menu opens, all price tags are rebuilt and the unlock buttons hidden.
        RefreshUI();
    }

    private void RefreshUI()
    {
        foreach (SmokeColorOne c in this.allColors)
        {
            c.RefreshUI();
        }
        UnlockBT.SetActive(false);
        BuyBT.SetActive(false);

    }

    public void OnClickColor(int i)
    {
        // Stored first, because OnClickUnlockBT and SaveColor read SelectedColor later.
        SelectedColor = i;
        myGarage.audioClic.Play();
        if (allColors[i].isAvailable())
        {
            SaveColor();
            myGarage.ChangeSmokeColor(Config.COLORSMOKE);
        }
        else
        {
            UnlockBT.SetActive(true);
            BuyBT.SetActive(true);
            Vector3 pos = UnlockBT.GetComponent<RectTransform>().position;
            pos.y = allColors[i].GetComponent<RectTransform>().position.y;
            UnlockBT.GetComponent<RectTransform>().position = pos;

            pos = BuyBT.GetComponent<RectTransform>().position;
            pos.y = allColors[i].GetComponent<RectTransform>().position.y;
            BuyBT.GetComponent<RectTransform>().position = pos;
            // A locked colour is only previewed on the car; Config.COLORSMOKE is not changed.
            myGarage.ChangeSmokeColor(allColors[i].SmokeColor);
        }
    }

    public void OnClickUnlockBT()
    {
        myGarage.audioClic.Play();
        int nb = allColors[SelectedColor].CoinNeeded;
        // With too few coins nothing changes apart from the toast; with exactly enough the balance
        // drops to 0.
        if (Config.COINS >= nb)
        {
            Config.COINS -= nb;
            myGarage.RefreshCoinUI();
            PlayerPrefs.SetInt("coins", Config.COINS);
            allColors[SelectedColor].RefreshUI();
            PlayerPrefs.SetInt("iap-smokecolor" + allColors[SelectedColor].ID, 1);
            SaveColor();
            RefreshUI();
            Config.myToast.showToast("Smoke color unlocked !");
        }
        else
        {
            Config.myToast.showToast("You have not enough Coins");
        }
    }

    private void SaveColor()
    {
        UnlockBT.SetActive(false);
        BuyBT.SetActive(false);
        Config.COLORSMOKE = allColors[SelectedColor].SmokeColor;
        // Only red, green and blue are saved; alpha is not stored.
        PlayerPrefs.SetFloat("smokecolor-r", Config.COLORSMOKE.r);
        PlayerPrefs.SetFloat("smokecolor-g", Config.COLORSMOKE.g);
        PlayerPrefs.SetFloat("smokecolor-b", Config.COLORSMOKE.b);
        PlayerPrefs.Save();
    }

}
