using UnityEngine;
using UnityEngine.Advertisements;

//Script amanecido al botón de apertura de menú del planeta de ciudad
public class UpGradeMenu : MonoBehaviour
{
    /// <summary>
    /// On planet levels, true means the menu is hidden and the next press opens it.
    /// </summary>
    private bool isActive;
    public GameObject UpGradeCanvas;
    public Animator anim;

    //Booleano que marca si el botón pertenece a la œltima mejora que es la del cohete
    public bool isRocket;

    //Referencia al script de apertura de mundos en el cohete
    public PlanetsActivator activator;

    //Collider despuÈs del cohete para abrirlo
    public BoxCollider2D coll;

    //Las dos flechas que señalan hacia el botón
    public GameObject arrowDeactivator1, arrowDeactivator2;

    //Sonido de abrir
    public AudioClip open;
    //Sonido de cerrar
    public AudioClip unopen;

    public CircleCollider2D backPlanet;

    //Tiempo para la animación
    private float startAnim;
    private float starterAnim;

    //Strings necesarios para guardar información de canvas y 
    private const string upgradeUnlockerString = "upgradeUnlockerString";
    private const string audioPref = "AudioString";

    private bool levelIsPlanet;
    private bool levelIsMap;

    //Control de la opacidad y disponibilidad de interactuar con los botones de los menus de mejoras
    private CanvasGroup upgradeCanvasGroup;

    //Teniendo un menu abierto no podemos desplegar varios de los menus de abajo de la ciudad
    private GameObject inputBlock;

    void Start()
    {
        //Inicialización de tiempo
        starterAnim = UnityEngine.Random.Range(30f, 60f);
        startAnim = starterAnim;

        levelIsPlanet = GameObject.Find("GameData").GetComponent<GameData>().levelIsPlanet(Application.loadedLevelName);
        levelIsMap = GameObject.Find("GameData").GetComponent<GameData>().levelIsMap(Application.loadedLevelName);

        //Comprobación si estamos en el planeta ciudad que es el único que comparte este script
        if (levelIsPlanet)
        {
            // Planet levels require UpGradeCanvas to have a child named "InputBlock".
            inputBlock = UpGradeCanvas.transform.FindChild("InputBlock").gameObject;
            inputBlock.SetActive(false);

            // Added at runtime, so OpenMenu and CloseMenu work only on planet levels, where this
            // runs.
            upgradeCanvasGroup = UpGradeCanvas.AddComponent<CanvasGroup>();

            // The menu is hidden through alpha and raycasts, not SetActive, so the canvas keeps
            // processing.
            CloseMenu();

            //Activamos la variable para que al abrir el menu se desactive
            isActive = true;
        }

        anim.SetBool("IsPressed", false);
    }

    void Update()
    {
        startAnim -= Time.deltaTime;
        //Activa el booleano de la animación si corresponde
        if ((startAnim >= 0) && (levelIsPlanet))
        {
            anim.SetBool("StartAnim", false);

        }
        if ((startAnim) <= 0 && (levelIsPlanet))
        {
            anim.SetBool("StartAnim", true);
            startAnim = starterAnim;
        }

        //Comprueba si se está en nivel mapa o planeta
        if (levelIsMap)
        {
            //Comprueba si está activo para mostrarlo y activar el booleano de la animación si corresponde
            if (isActive)
            {
                UpGradeCanvas.SetActive(true);



                if (levelIsPlanet)
                {
                    anim.SetBool("IsPressed", true);
                }
            }

            //Comprueba si está desactivado para ocultarlo y desactivar el booleano de la animación si corresponde
            if (!isActive)
            {
                UpGradeCanvas.SetActive(false);

                if (levelIsPlanet)
                {
                    anim.SetBool("IsPressed", false);
                }
            }
        }

    }


    //Método del botón que abre y cierra el menú
    public void OpenAndUnopen()
    {
        SoundManager.sm.PlayClickAudio();

        //Si se está desacivando y es el menu del cohete y equlibra alguna condición desbloquea otro mundo a la azar
        if (isRocket)
        {
            // Rocket menu: opening enables planet activation and the back-planet collider. Unlock
            // step 2 advances to 3. Closing at step 1 hides both arrows.
            if (isActive)
            {
                activator.activate();
                backPlanet.enabled = true;
                if (PlayerPrefs.GetInt(upgradeUnlockerString) == 2)
                {
                    PlayerPrefs.SetInt(upgradeUnlockerString, 3);
                }
            }
            //Si se desactiva desde el canvas se mira si es la primera vez que se seleccioan para el desbloqueo de otro mundo y o se aplica nada
            else
            {
                activator.deactivate();
                backPlanet.enabled = false;
                if (PlayerPrefs.GetInt(upgradeUnlockerString) == 1)
                {
                    arrowDeactivator1.SetActive(false);
                    arrowDeactivator2.SetActive(false);
                }

            }
       
        }

        //Comprobación si está activo para apagarlo de manera normal. Aplica animaciones si corresponde
        if (isActive)
        {
            //Comprueba si estamos en el mapa o el planeta donde cada uno aplica animaciones diferentes
            if (levelIsPlanet)
            {
                // The planet branch returns early, so the shared flip and the coll toggle below
                // run only on map levels.
                OpenMenu();
              
                // Audio runs before isActive changes (here true means closed) and before
                // AudioPlayer, which reads what it saved.
                Audio();
                AudioPlayer();
                isActive = false;
                inputBlock.SetActive(true);
                return;
            }
            else
            {
                UpGradeCanvas.SetActive(true);
            }
        }

        //Comprobación si está desactivado para apagarlo de manera normal. Aplica animaciones si corresponde
        else
        {
            //Comprueba si estamos en el mapa o el planeta donde cada uno aplica animaciones diferentes
            if (levelIsPlanet)
            {
                CloseMenu();
        
                Audio();
                AudioPlayer();
                isActive = true;
                inputBlock.SetActive(false);
                return;
            }
            else
            {
                UpGradeCanvas.SetActive(false);
            }
        }

        //Método común para los dos casos que efectua un intercambio de booleano para ir alternando entre está abierto y cerrado para la siguiente vez que se pulse
        isActive = !isActive;
        Audio();
        AudioPlayer();

        //Activar collider depuÈs del cohete para habilitarlo para la platica
        coll.enabled = !coll.enabled;
    }

    //Método que apaga el canvas al tocar la galaxia
    public void Resume()
    {
        // Only clears the flag. On map levels, Update hides the canvas on the next frame.
        isActive = false;
    }


    //Método que indíca qué sonido reproducir en este script
    private void Audio()
    {
        //De guarda en el prefs cuando se abre o cierra el menú ya que ambos tienen su propio soniso
        if (isActive)
        {
            // 1 makes AudioPlayer play the open clip; 2 plays the unopen clip.
            PlayerPrefs.SetInt(audioPref, 1);

        }
        else
        {
            PlayerPrefs.SetInt(audioPref, 2);
        }
    }


    //Método que reproduce el sonido adecuado en cada momento leyendo el prefs
    private void AudioPlayer()
    {
        if (PlayerPrefs.GetInt(audioPref) == 1)
        {

            //Ordena reproducir el primer sonido que corresponde al abrir
            if (Options.getSfx())
            {
                AudioSource.PlayClipAtPoint(open, Vector3.zero);
            }


        }
        else if (Options.getSfx())
        {

            //Ordena reproducir el segundo sonido que corresponde con el cerrar
            AudioSource.PlayClipAtPoint(unopen, Vector3.zero);
        }

    }

    //Métodos que abre y cierra el canvas. La razn por la que no se usa setActive es por que el canvas permance activado para seguir procesando los eventos en segundo plano y esto da problemas si se desactiva.
    private void CloseMenu()
    {
        upgradeCanvasGroup.alpha = 0;
        upgradeCanvasGroup.interactable = false;
        upgradeCanvasGroup.blocksRaycasts = false;
    }

    private void OpenMenu()
    {
        upgradeCanvasGroup.alpha = 1;
        upgradeCanvasGroup.interactable = true;
        upgradeCanvasGroup.blocksRaycasts = true;
    }
}
