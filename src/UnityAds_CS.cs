using UnityEngine;
using System;
using UnityEngine.Advertisements;


//Valores relacionados con los anuncios
public class UnityAds_CS : MonoBehaviour
{
	/// <summary>
	/// advert must be set before PlayVideo runs, since OnVideoCallBack branches on it.
	/// AmazinResources and AmazinBoost have no case there and pay out through their own play
	/// methods.
	/// </summary>
	public enum Advertise{AmazinResources, AmazinBoost, Parachute, ProbeHalf, MoonResources, RandomMcOffer}
	private string unityAdsiOS = "YOUR_IOS_GAME_ID";
	private string unityAdsAnd = "YOUR_ANDROID_GAME_ID";
    private bool debugMode = false;//Mostrar la actividad por la consola
    private string id;
    private int res;
	[HideInInspector]
	public Advertise advert; //Indicador sobre un anuncio al mostrarse

	public bool canHalfProbe = true; //Indica si se ha mostrado anuncio de ayuda de sonda y se prede seguir mostrando

	// Use this for initialization
	void Start () {
        // Initialize runs only on supported platforms and only once, even when several objects
        // carry this script.
        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            Advertisement.Initialize(unityAdsAnd, debugMode);
        }

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    # region PlayVideo
    /// <summary>
    /// Reproducción de anuncio
    /// </summary>
    
    //Comprueba que la plataforma sea compatible y que no se esté mostrando elotro anuncio
    //Si pasa, comprueba que se haya mirado hasta el final y se ejecuta el método OnVideoCallBack
    public void PlayVideo(string i)
    {
        if (Advertisement.isSupported)
        {
            // With no ad ready, or one already showing, nothing is shown and no callback fires, so
            // no reward is given.
            if (Advertisement.IsReady() && !Advertisement.isShowing)
            {
                // id is kept because the callback receives only the result. Parachute and
                // MoonResources parse it as a decimal; ProbeHalf passes it on unchanged.
                id = i;
                ShowOptions options = new ShowOptions();
                options.resultCallback = OnVideoCallBack;
                Advertisement.Show(null, options);
            }
        }
    }

    public void OnVideoCallBack(ShowResult result)
    {
        // Skipped or failed views give nothing for any advert.
        if (result == ShowResult.Finished)
        {
            switch (advert)
            {
                //Aumenta resursos o lo dobla forme a l advert
                case  Advertise.Parachute:
                {
                    print("parachute");
                    GameObject.Find("areapianeta_0").GetComponent<Click>().resurces += Convert.ToDecimal(id);
                    CoinManagerScript.cm.AddSaveShowCoin(2) ;
                    break;
                }
                //Despliega una máquina de media aleatoria
                case Advertise.ProbeHalf:
                {
                    // Pays the probe reward once per instance of this script. Later finished views
                    // of this kind give nothing.
                    if(canHalfProbe)
                    {
                        GameObject.Find("NotificationCenter").GetComponent<NotificationCenter>().probeHalf(id);
                        canHalfProbe = false;
                    }
                    break;
                }
                case  Advertise.RandomMcOffer:
                {
                    GameObject.Find("ButtonMcOffer").GetComponent<NewShopManager>().InstantiateRandomOffer();
                    break;
                }
                case Advertise.MoonResources:
                {
                    // Doubles the amount, so an id of "500" adds 1000.
                    GameObject.Find("areapianeta_0").GetComponent<Click>().resurces += Convert.ToDecimal(id) * 2;
                    int[] moons = GameObject.Find("GameData").GetComponent<GameData>().getGalaxyMoonsId();
     	
                    for (int j = 0; j < moons.Length; j++)
                    {
                        // Resets each moon's mined total, which WarningActivator sums. A moon with
                        // nothing remaining is set to state 4, and that sum skips state 4.
                        PlayerPrefs.SetFloat(moons[j] + "mined", 0);
                        GameObject.Find("NotificationCenter").GetComponent<NotificationCenter>().updateValues();

                        if (PlayerPrefs.GetFloat(moons[j] + "remaining") <= 0)
                        {
                            PlayerPrefs.SetInt(moons[j].ToString(), 4);
                        }
                
                    }
                    break;
                }
            }
        }
    }
    #endregion

    # region Amazin Resources
    /// <summary>
    /// Reproducción de anuncio para los Amazin Resources
    /// </summary>
    
    //Llama al método para mostrar publicidad
    public void PlayVideoAmazin(int n)
    {
        // Stored before the checks so the callback can read it after the ad.
        res = n;
        if (Advertisement.isSupported)
        {
            if (Advertisement.IsReady() && !Advertisement.isShowing)
            {
                ShowOptions options = new ShowOptions();
                options.resultCallback = OnVideoCallBackAmazin;
                Advertisement.Show(null, options);
            }
        }
    }

    public void OnVideoCallBackAmazin(ShowResult result)
    {
        //Comprueba que se termina de ver para aumentar recursos
        if (result == ShowResult.Finished)
        {
            GameObject.Find("areapianeta_0").GetComponent<Click>().resurces += res;
        }
    }
    #endregion

    #region Amazin Boost

    /// <summary>
    /// Reproducción de anuncios para AmazinBoost
    /// </summary>

    //Llama al método para mostrar publicidad
    public void PlayVideoAmazinBoost()
    {
        if (Advertisement.isSupported)
        {
            if (Advertisement.IsReady() && !Advertisement.isShowing)
            {
                ShowOptions options = new ShowOptions();
                options.resultCallback = OnVideoCallBackAmazinBoost;
                Advertisement.Show(null, options);
            }
        }
    }

    public void OnVideoCallBackAmazinBoost(ShowResult result)
    {
        //Llama al método para activar la onda si se ha visto hasta el final
        if (result == ShowResult.Finished)
        {
            GameObject.Find("areapianeta_0").GetComponent<Click>().startBoost();
        }
    }
    #endregion
}
