/*
 * Purchase callbacks. Buying no-ads clears the ads flag, and buying the color switch unlocks and
 * enables it, each written to the save at once. A failed purchase only logs.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPGetter : MonoBehaviour
{
    public GameObject adButton;
    public void BuyNoAds(Product product)
    {
        Debug.Log("You've just removed ads");
        // The other scripts show ads only while this flag is set, so clearing it stops further
        // interstitials.
        SaveManager.Instance.state.hasAds = false;
        SaveManager.Instance.Save();
        Debug.Log(SaveManager.Instance.state.hasAds);    
    }

    public void BuyColorSwitch(Product product)
    {
        Debug.Log("You've just bought colorswitch");
        SaveManager.Instance.state.colorSwitchUnlocked = true;
        SaveManager.Instance.state.colorSwitch = true;
        SaveManager.Instance.Save();
        Debug.Log(SaveManager.Instance.state.colorSwitch);          
        Debug.Log(SaveManager.Instance.state.colorSwitchUnlocked);
        
    }

    public void BuyFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("OI");
    }

}
