using UnityEngine;

public class WarningActivator : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Script del Warning del juego
    /// </summary>
    // Warning de la luna
    public GameObject warning;

    // Script de notificación del juego
    public Notification notification;

    //Ksaber si el mensaje de aparición de la luna ya se ha visto
    public bool messageMoonSeen;
    #endregion

    // Use this for initialization
    void Start()
    {
        //Comprobar si se ha de mostrar el mensaje del aparición de la luna
        messageMoonNotWarning();
    }

    // Update is called once per frame
    void Update()
    {

    }

    //Activar il warning
    public void activateWarning()
    {
        warning.SetActive(true);
    }

    //Desactivar il warning
    public void deactivateWarning()
    {
        warning.SetActive(false);
    }

    //Mostratr el mensaje de la luna
    public void messageMoon()
    {
        print("Message Mooooon");

        //Comprobar si se ha d emostrar el mensaje
        if (messageMoonNotWarning())
        { 
            return; 
        }

        //Mostrar el mensaje
        notification.MessageMoon();

    }

    //Mostar mensaje de sonda
    public void messageProbe()
    {
        notification.MessageProbe();
        
    }

    //Mostrar mensaje de merote
    public void messageMeteor()
    {
        notification.MessageMeteorIsActive();
        
    }

    //Mostrar mensaje de aparición de la luna
    public bool messageMoonNotWarning()
    {
        int[] idGalaxy;
        float resources = 0;
        GameData gameData = GameObject.Find("GameData").GetComponent<GameData>();

        //El mensaje no se mostrará la primera vez y un segundo mesaje quitará el warning
        if (gameData.MoonResourcesX2View) { return false; }

        //Obtener los datos de las minas de las lunas de este mapa
        idGalaxy = gameData.getGalaxyMoonsId();
        for (int i = 0; i < idGalaxy.Length; i++)
        {
            // Moons in state 4 are left out of the total.
            if (PlayerPrefs.GetInt(idGalaxy[i].ToString()) != 4)
            {
                // Each moon is rounded before summing. For example, 1200.4 and 900.6 give 1200 +
                // 901 = 2101.
                resources += Mathf.Round(PlayerPrefs.GetFloat(idGalaxy[i] + "mined"));
            }
        }

        //Se comprueba si se han minado lo sficientes recursos desde la última vez
        if (resources > 2000)
        {
            //El mensaje se mostrará solo si se han minado recursos en alguna luna
            //Mostrar mensaje
            SoundManager.sm.Invoke("PlaySonarSound", 0.3f);
            GameObject mssgLoad = (GameObject)Instantiate(Resources.Load("CollectMoonMessage"));
            mssgLoad.transform.SetParent(GameObject.Find("ResourcesCanvas").transform);
            mssgLoad.transform.localScale = new Vector3(1.39f, 1.39f, 1);
            mssgLoad.transform.localPosition = new Vector3(0, 0, 0);

            //Gardar que ya se ha visto el mensaje
            gameData.MoonResourcesX2View = true;

            //Guardar que ya es un mensaje visto
            messageMoonSeen = true;

            //Desactivar el warning
            if (GameObject.Find("Warning"))
            {
                GameObject.Find("Warning").SetActive(false);
            }

            return true;
        }
        else
        {
            //No se mostrará el mensaje
            return false;
        }
    }
}
