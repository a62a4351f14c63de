/*
 * Bridges to a native Android plugin class: Start hands it the current activity, VerCheck compares
 * the installed and store versions and pauses the game behind an update popup when the store is
 * newer, and Payment calls a per-product native method, with PaymentComplite passing the result to
 * the shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class PluginManager : MonoBehaviour
{
    public Shop shop;
    public GameObject popUp;

    /// <summary>
    /// Gets the current activity from the Unity player class and passes it to the plugin's
    /// InitPlugin.
    /// </summary>
    void Start()
    {
        Debug.Log("Init Plugins aar  Start: ");

        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaClass jc = new AndroidJavaClass("com.example.mylibrary.UnityBinder");
        jc.CallStatic("InitPlugin", unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"));

    }
    public void OnInitPlugins(string msg)
    {
    }

    public void VerCheck()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.example.mylibrary.UnityBinder");
        Debug.Log("VerCheck111 : ");

        string appVersion = jc.CallStatic<string>("getAppVersion");
        string marketVersion = jc.CallStatic<string>("getMarketVersionFast");

        // The popup shows only when the store version parses and is greater, such as 1.2.0 against
        // 1.1.5; an unparsed store string leaves the game running.
        if (System.Version.TryParse(marketVersion, out System.Version market) && market > new System.Version(appVersion))
        {
            // A time scale of zero freezes time-driven play until something restores it.
            Time.timeScale = 0f;

            popUp.transform.FindChild("OK").gameObject.SetActive(true);
            popUp.transform.FindChild("Yes").gameObject.SetActive(false);
            popUp.transform.FindChild("No").gameObject.SetActive(false);
            popUp.transform.FindChild("Message").GetComponent<Text>().text = "Update Ok?";
            popUp.SetActive(true);
            Debug.Log("VerCheck222 ");
        }
        else
        {
            Debug.Log("VerCheck333 ");
        }
    }

    /// <summary>
    /// Opens the app's store page through the market URI scheme.
    /// </summary>
    public void UpdateOk()
    {
        Application.OpenURL("market://details?id=com.elvitec.gladiator.google.gl");
    }




    /// <summary>
    /// Builds the native method name from the product number, so product 3 calls a static method
    /// named Payment3.
    /// </summary>
    public void Payment(int productNum)
    {
        string productValue = "Payment" + productNum;

        AndroidJavaClass jc = new AndroidJavaClass("com.example.mylibrary.UnityBinder");


        Debug.Log("PayCheck111 : " + productValue);

        jc.CallStatic(productValue);

    }

    /// <summary>
    /// Forwards the plugin's completion string to the shop to grant the purchase.
    /// </summary>
    public void PaymentComplite(string compliteValue)
    {

        Debug.Log("PaymentComplite" + compliteValue);

        shop.BuyCash(compliteValue);
    }
}
