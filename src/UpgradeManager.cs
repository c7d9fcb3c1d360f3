using UnityEngine;
using UnityEngine.UI;

public class UpgradeManager : MonoBehaviour
{
    /// <summary>
    /// Clase que gestiona las mejoras del juego
    /// </summary>
    /// 
    // Click del juego
    public Click click;
    // Texto que mostrará los recursos, nivel, y tiempo de mejora desde el editor
    public Text resText, levelText, timeUpgrade;
    // Costo de mejora
    public float cost;
    // Multiplicador en cada mejora
    public float multiplier;
    // Valor de multiplier en clickPower
    public float clickPower;
    // Nombre de la mejora
    public string itemName;
    // Identificador utilizado en el prefs
    public string id;
    //coste base
    private float baseCost;
    // Nivel actual
    private int level;
    // string del método Save
    private string levelSave;
    // Animator de mejora
    public Animator anim;
    // Contador
    public float count = 1;
    //Tiempo de animación
    private float baseAnimCount, animCount;
    //Indica si debe pararse la animación
    private bool stop;
    //Sonido que suena al compra satisfactoria
    public AudioClip buy;
    //Sonido que suena al tener recursos insuficientes para comprar
    public AudioClip noBuy;
    //string para leer a PlayerPrefs el valor de los recursosPerClick
    private const string miningValue = "Miningvalue";

    // Use this for initialization
    void Start()
    {
        // Lee los datos guardados
        levelSave = id + "Level";
        level = PlayerPrefs.GetInt(levelSave);
        // Coste base igualado
        baseCost = cost;
        // Lee los datos del multiplicador desde los PlayerPrefs
        count = PlayerPrefs.GetFloat(id);
        // Level 0 means nothing has been bought, so mining per click restarts at 1. Otherwise the
        // saved value is used.
        if (level == 0)
        {
            click.resurcesPerClick = 1;
        }
        else
        {
            click.resurcesPerClick = SaveManager.sm.GetSaveMiningValue();
        }

        //auadido
        baseAnimCount = 1;
        animCount = baseAnimCount;


        // El coste en el momento en el que se inicia se pone

        cost = Mathf.Round(baseCost * Mathf.Pow(multiplier, count));
    }

    // Update is called once per frame
    void Update()
    {
        // Los textos son actualizados con los datos del costo, nivel y tiempo de mejora
        resText.text = string.Empty + ((double)cost).ToString("n0");
        levelText.text = string.Empty + level;
        timeUpgrade.text = "x" + clickPower.ToString("n0");
        //auadido
        if (stop == false)
        {
            // Purchased is cleared about one second after a buy. stop then halts the countdown
            // until the next purchase.
            animCount -= Time.deltaTime;

            if (animCount <= 0)
            {
                anim.SetBool("Purchased", false);
                animCount = baseAnimCount;
                stop = true;
            }

            if (stop == true)
            {
                anim.SetBool("Purchased", false);
            }
        }
    }

    #region Memptodo para comprar mejoras
    //Método que compra la mejora actual
    public void PurchasedUpgrade()
    {
        // Si los recursos son mayores o iguales al coste
        if (click.resurces >= (decimal)cost)
        {
            if (Options.getSfx())
            {
                SoundManager.sm.PlayBuyAudio();
            }

            // count is raised and saved before the new cost is computed, so the next price uses
            // the new count.
            click.resurces -= (decimal)cost;
            count += 1;
            PlayerPrefs.SetFloat(id, count);
            //Cadad vegada que comprem es multiplica per 2 el resursPerClick
            click.resurcesPerClick *= 2;

            SaveManager.sm.SetSaveMiningValue(click.resurcesPerClick);
            // El costo se multiplica
            cost = Mathf.Round(baseCost * Mathf.Pow(multiplier, count));

            level += 1;

            PlayerPrefs.SetInt(levelSave, level);

            // Starts the one-second Purchased window that Update counts down.
            anim.SetBool("Purchased", true);
            stop = false;

        }
        else
        {
            //Reprodcue el sonido de no compra
            if (Options.getSfx())
            {
                SoundManager.sm.PlayNoBuyAudio();
            }

        }
    }
    #endregion



}
