/*
 * Keeps the player name and a defeated-monster count, reachable through the static Instance. The
 * count is loaded from SaveManager in Start, and AddSaveMonsterDefeated adds to it and writes it
 * back.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour {


    public static PlayerManager Instance;

    public string playerName;
    public long numberMonsterDefeated;

    public UpgradeManagerSpaceship upgrade;

    void Awake()
    {
        // Only the first instance to wake claims Instance; later ones stay alive but are not
        // reachable through it.
        if (Instance == null)
        {
            Instance = this;

        }
    }

    void Start()
    {
        numberMonsterDefeated = SaveManager.sm.GetSaveMonstersDefeatedNumberValue();
    }

    long GetNumberMonsterDefeated()
    {
        return numberMonsterDefeated;
    }

    void AddSaveMonsterDefeated(long number)
    {
        numberMonsterDefeated = numberMonsterDefeated + number;
        SaveManager.sm.SetSaveMonstersDefeatedNumberValue(numberMonsterDefeated);
    }
    

    // Update is called once per frame
    void Update () {
		
	}
}
