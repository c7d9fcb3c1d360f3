/*
 * Runs a step-by-step tutorial on the map screen from one saved integer, the PlayerPrefs key
 * upgradeUnlockerString. Start and Update run the same ladder of separate if-blocks. Each block
 * switches blockers, arrows, notification panels and 2D colliders on or off for one step from 0 to
 * 12. Update repeats the ladder every frame, so when the saved step changes the scene follows on
 * the next frame. Step 11 is passed through in one call: it triggers PlanetsActivator, writes 12,
 * and falls into the step 12 block. Saved values outside 0 to 12 change nothing.
 */
using UnityEngine;
public class TutorialMap : MonoBehaviour {

    /// <summary>
    /// Notification panels are shown and hidden by step number; notifica1, for example, is shown at
    /// step 0 and hidden at step 2.
    /// </summary>
    public GameObject notifica1;
    public GameObject leftArrow;
    public GameObject rightArrow;
    /// <summary>
    /// Set active at steps 0 and 1 and turned off only at step 11, so what it covers stays blocked
    /// for the whole tutorial.
    /// </summary>
    public GameObject buttonBlocker;
    public GameObject closeBlock;
    public GameObject closeBlock2;
    public GameObject rocketBlock;
    public GameObject sputnickArrowLeft;
    public GameObject sputnickArrowLRight;
    public GameObject closeArrowRight;
    public GameObject closeArrowLeft;
    public GameObject moonArrowLeft;
    public GameObject moonArrowRight;
    /// <summary>
    /// Planet colliders are switched off so their objects can't be clicked. circle1 to circle6 are
    /// disabled at every step from 2 to 10, circle7 only at steps 2 and 5. Nothing in this class
    /// enables any of them again.
    /// </summary>
    public CircleCollider2D circle1;
    public CircleCollider2D circle2;
    public CircleCollider2D circle3;
    public CircleCollider2D circle4;
    public CircleCollider2D circle5;
    public CircleCollider2D circle6;
    public CircleCollider2D circle7;
    /// <summary>
    /// Disabled at every step below 12 and enabled only when the tutorial finishes, either by
    /// Start's step 12 block or by Update's step 11 block.
    /// </summary>
    public CircleCollider2D backPlanet;
    public GameObject notifica2;
    public GameObject closeBlockMoonCanvas1;
    public GameObject closeBlockMoonCanvas2;
    public GameObject closeBlockMoonCanvas3;
    public GameObject closeBlockMoonExplore1;
    public GameObject closeBlockMoonExplore2;
    public GameObject notifica3;
    public GameObject boxLeftArrow;
    public GameObject boxRightArrow;
    /// <summary>
    /// Turned off at steps 5 and 10 and back on at steps 7, 8 and 11; steps it isn't named in leave
    /// it as it was.
    /// </summary>
    public BoxCollider2D MoonCollider;
    public GameObject StartDrainArrowLeft;
    public GameObject StartDrainArrowRight;
    public GameObject DeactiveMoonClose1;
    public GameObject DeactiveMoonClose2;
    public GameObject notifica4;
    public GameObject collectResArrowLeft;
    public GameObject collectResArrowRight;
    public GameObject closeMoonArrowLeft;
    public GameObject closeMoonArrowRight;
    public GameObject notifica5;
    public GameObject notifica6;
    public GameObject probeBlock;
    public GameObject upgradeBlock;
    /// <summary>
    /// Active at every step up to 11; the step 12 block is the only place that hides it.
    /// </summary>
    public GameObject optionBlock;
    /// <summary>
    /// Key of the saved tutorial step. PlayerPrefs.GetInt returns 0 for a missing key, so a first
    /// run starts at step 0.
    /// </summary>
    const string upgradeUnlockerString = "upgradeUnlockerString";
    /// <summary>
    /// Applies the layout for the saved step once, when the scene loads. The checks are plain ifs,
    /// not else-ifs, and each one reads the preference again. Only one block matches, except at
    /// step 11, which writes 12 so the step 12 block runs too. Objects a block doesn't name keep
    /// their scene state. Loading straight into step 3, say, leaves leftArrow and rightArrow as the
    /// scene has them, since only step 2 hides them.
    /// </summary>
    void Start () {//controlla in che punto sei arrivato, se anche solo hai iniziato l'utline lo metto su 0 solo se non ti trovi dopo lo 0
        if(PlayerPrefs.GetInt(upgradeUnlockerString)==0) {//rocket and probe buttons block & upgrade notification & block option button
            notifica1.SetActive(true);
            buttonBlocker.SetActive(true);
            rocketBlock.SetActive(true);
            optionBlock.SetActive(true);
            backPlanet.enabled = false;
        }
        // Step 1 frees the rocket button but keeps buttonBlocker, and raises both close blockers
        // plus the pair of arrows for the next click.
        if(PlayerPrefs.GetInt(upgradeUnlockerString)==1) {// d button & rocket buttons
            buttonBlocker.SetActive(true);
            rocketBlock.SetActive(false);
            closeBlock.SetActive(true);
            closeBlock2.SetActive(true);
            sputnickArrowLeft.SetActive(true);
            sputnickArrowLRight.SetActive(true);
            optionBlock.SetActive(true);
            backPlanet.enabled = false;
        }
        // Step 2 hides the step 0 and 1 arrows and notification and lifts closeBlock, keeping
        // closeBlock2 until step 3. It points the close arrows at the spot closeBlock no longer
        // covers and disables all seven planet colliders.
        if(PlayerPrefs.GetInt(upgradeUnlockerString)==2) {//close button arrow appear
            leftArrow.SetActive(false);
            rightArrow.SetActive(false);
            notifica1.SetActive(false);
            sputnickArrowLeft.SetActive(false);
            sputnickArrowLRight.SetActive(false);
            closeBlock.SetActive(false);
            closeArrowLeft.SetActive(true);
            closeArrowRight.SetActive(true);
            circle1.enabled = false;
            circle2.enabled = false;
            circle3.enabled = false;
            circle4.enabled = false;
            circle5.enabled = false;
            circle6.enabled = false;
            circle7.enabled = false;
            optionBlock.SetActive(true);
            backPlanet.enabled = false;
        }
        // Step 3 blocks again the rocket button that step 1 freed and lifts closeBlock2. It raises
        // the three moon-canvas close blockers, which step 4 removes.
        if(PlayerPrefs.GetInt(upgradeUnlockerString)==3) {//close & rocket button is disable, arrow moon appear, notifica2 appear for destination selection, close canvas appear
            closeBlock2.SetActive(false);
            closeArrowLeft.SetActive(false);
            closeArrowRight.SetActive(false);
            moonArrowLeft.SetActive(true);
            moonArrowRight.SetActive(true);
            notifica2.SetActive(true);
            circle1.enabled = false;
            circle2.enabled = false;
            circle3.enabled = false;
            circle4.enabled = false;
            circle5.enabled = false;
            circle6.enabled = false;
            closeBlockMoonCanvas1.SetActive(true);
            closeBlockMoonCanvas2.SetActive(true);
            closeBlockMoonCanvas3.SetActive(true);
            rocketBlock.SetActive(true);
            optionBlock.SetActive(true);
            backPlanet.enabled = false;
        }
        // Step 4 swaps the moon-canvas blockers for the two moon-explore blockers and blocks the
        // probe button. circle7 is the one planet collider this block leaves untouched.
        if(PlayerPrefs.GetInt(upgradeUnlockerString)==4) {//all the planets are disable except the moon, the arrow moon disapper, the option button disapper, the red button appear
            circle1.enabled = false;
            circle2.enabled = false;
            circle3.enabled = false;
            circle4.enabled = false;
            circle5.enabled = false;
            circle6.enabled = false;
            notifica2.SetActive(false);
            moonArrowLeft.SetActive(false);
            moonArrowRight.SetActive(false);
            closeBlockMoonCanvas1.SetActive(false);
            closeBlockMoonCanvas2.SetActive(false);
            closeBlockMoonCanvas3.SetActive(false);
            closeBlockMoonExplore1.SetActive(true);
            closeBlockMoonExplore2.SetActive(true);
            probeBlock.SetActive(true);
            rocketBlock.SetActive(true);
            optionBlock.SetActive(true);
            backPlanet.enabled = false;
        }
        // Step 5 disables all seven planet colliders and the moon's box collider, frees the probe
        // button and shows the box arrows. The explore blockers from step 4 are not touched here.
        if(PlayerPrefs.GetInt(upgradeUnlockerString)==5) {//open the 1:th box
            circle1.enabled = false;
            circle2.enabled = false;
            circle3.enabled = false;
            circle4.enabled = false;
            circle5.enabled = false;
            circle6.enabled = false;
            circle7.enabled = false;
            boxLeftArrow.SetActive(true);
            boxRightArrow.SetActive(true);
            MoonCollider.enabled = false;
            probeBlock.SetActive(false);
            rocketBlock.SetActive(true);
            optionBlock.SetActive(true);
            backPlanet.enabled = false;
        }
        // Step 6 shows again the moon arrows that step 4 hid, together with notifica3.
        if(PlayerPrefs.GetInt(upgradeUnlockerString)==6) {//bloccata per spiegare cos'è il pacchetto
            circle1.enabled = false;
            circle2.enabled = false;
            circle3.enabled = false;
            circle4.enabled = false;
            circle5.enabled = false;
            circle6.enabled = false;
            notifica3.SetActive(true);
            rocketBlock.SetActive(true);
            moonArrowLeft.SetActive(true);
            moonArrowRight.SetActive(true);
            optionBlock.SetActive(true);
            backPlanet.enabled = false;
        }
        
        // upgradeBlock first appears here and stays through step 8; step 9 is where it is lifted.
        if(PlayerPrefs.GetInt(upgradeUnlockerString)==7) {//start to drain (& notifica4,5)
            notifica3.SetActive(false);
            notifica4.SetActive(true);//notifica4 che mi spiega com'è fatto il tempo di estrazione
            circle1.enabled = false;
            circle2.enabled = false;
            circle3.enabled = false;
            circle4.enabled = false;
            circle5.enabled = false;
            circle6.enabled = false;
            MoonCollider.enabled = true;
            StartDrainArrowLeft.SetActive(true);
            StartDrainArrowRight.SetActive(true); //appaiono le freccie per iniziare a estrarre
            DeactiveMoonClose1.SetActive(false);
            DeactiveMoonClose2.SetActive(false); //disappare la close vicino alla luna
            rocketBlock.SetActive(true);
            upgradeBlock.SetActive(true);
            optionBlock.SetActive(true);
            backPlanet.enabled = false;
        }
        
        // Step 8 swaps the start-drain arrows for the collect arrows and shows notifica5, which
        // stays up until step 10. The moon collider stays on and both moon close objects stay
        // hidden.
        if(PlayerPrefs.GetInt(upgradeUnlockerString)==8) {//collect arrow wl medium (& notifica5,6)
            circle1.enabled = false;
            circle2.enabled = false;
            circle3.enabled = false;
            circle4.enabled = false;
            circle5.enabled = false;
            circle6.enabled = false;
            MoonCollider.enabled = true;
            DeactiveMoonClose1.SetActive(false);
            DeactiveMoonClose2.SetActive(false);//disappare la close vicino alla luna
            StartDrainArrowLeft.SetActive(false);
            StartDrainArrowRight.SetActive(false); // disappaion le freccie rosa
            collectResArrowLeft.SetActive(true);
            collectResArrowRight.SetActive(true);//appaiono le freccie blu
            rocketBlock.SetActive(true);
            upgradeBlock.SetActive(true);
            notifica4.SetActive(false);
            notifica5.SetActive(true);
            notifica3.SetActive(false);
            notifica4.SetActive(true);
            optionBlock.SetActive(true);
            backPlanet.enabled = false;
        }
        // Only DeactiveMoonClose2 comes back here; DeactiveMoonClose1 stays hidden until step 11.
        if(PlayerPrefs.GetInt(upgradeUnlockerString)==9) {//ti ricolleghiu al close button
            circle1.enabled = false;
            circle2.enabled = false;
            circle3.enabled = false;
            circle4.enabled = false;
            circle5.enabled = false;
            circle6.enabled = false;
            DeactiveMoonClose1.SetActive(false);
            DeactiveMoonClose2.SetActive(true);//appaiono la close vicino alla luna
            collectResArrowLeft.SetActive(false);
            collectResArrowRight.SetActive(false);//disappaiono le freccie viola
            closeMoonArrowLeft.SetActive(true);
            closeMoonArrowRight.SetActive(true);//appaiono le freccie arancioni
            rocketBlock.SetActive(true);
            upgradeBlock.SetActive(false);
            optionBlock.SetActive(true);
            backPlanet.enabled = false;
        }
        // Step 10 hides the moon collider, the moon close object and the moon arrows again. It
        // shows notifica6, which nothing in this class hides afterwards.
        if(PlayerPrefs.GetInt(upgradeUnlockerString)==10) {//ripristino la luna e click button
            circle1.enabled = false;
            circle2.enabled = false;
            circle3.enabled = false;
            circle4.enabled = false;
            circle5.enabled = false;
            circle6.enabled = false;
            MoonCollider.enabled = false;
            closeMoonArrowLeft.SetActive(false);
            closeMoonArrowRight.SetActive(false);
            DeactiveMoonClose2.SetActive(false);//disappare la close vicino alla luna
            notifica5.SetActive(false);
            notifica6.SetActive(true);
            moonArrowLeft.SetActive(false);
            moonArrowRight.SetActive(false);
            rocketBlock.SetActive(true);
            optionBlock.SetActive(true);
            backPlanet.enabled = false;
        }
        // Step 11 ends the tutorial in one pass. It frees the buttons and the rocket, shows both
        // moon close objects and calls activate on the PlanetsActivator of the object named
        // PlanetsCollector. GameObject.Find returns null when no active object has that name, so
        // that call needs the object present and active.
        if(PlayerPrefs.GetInt(upgradeUnlockerString)==11) {//abiliti i bottoni desable
            MoonCollider.enabled = true;
            buttonBlocker.SetActive(false);
            rocketBlock.SetActive(false);
            DeactiveMoonClose2.SetActive(true);
            DeactiveMoonClose1.SetActive(true);//appaiono la close vicino alla luna
            rocketBlock.SetActive(false);
            GameObject.Find("PlanetsCollector").GetComponent<PlanetsActivator>().activate();
            // Writing 12 stops this block from matching again, so activate is called only once,
            // and the step 12 block below runs in this same call.
            PlayerPrefs.SetInt(upgradeUnlockerString,12);
            optionBlock.SetActive(true);
            // This false lasts only until the step 12 block just below enables backPlanet. Start
            // at step 11 therefore ends with backPlanet enabled and optionBlock hidden.
            backPlanet.enabled = false;
        }
        // Final state, reached either from a saved 12 or by falling through from step 11. Only the
        // options blocker and backPlanet change; everything else keeps what earlier steps or the
        // scene left.
        if(PlayerPrefs.GetInt(upgradeUnlockerString)==12) {//abiliti i bottoni desable    
            optionBlock.SetActive(false);
            backPlanet.enabled = true;            
        }
        
    }
    
    // Update is called once per frame
    void Update () {//controlla in che punto sei arrivato, se anche solo hai iniziato l'utline lo metto su 0 solo se non ti trovi dopo lo 0
        // Runs the same step table again every frame, so a step written to PlayerPrefs elsewhere
        // takes effect on the next frame without a reload. Any change another script makes to an
        // object named in the current step's block is undone on the next frame. Objects the block
        // doesn't name are left free.
        if(PlayerPrefs.GetInt(upgradeUnlockerString)==0) {//rocket and probe buttons block & upgrade notification & block option button
            notifica1.SetActive(true);
            buttonBlocker.SetActive(true);
            rocketBlock.SetActive(true);
            optionBlock.SetActive(true);
            optionBlock.SetActive(true);
            backPlanet.enabled = false;
        }
        if(PlayerPrefs.GetInt(upgradeUnlockerString)==1) {// d button & rocket buttons
            buttonBlocker.SetActive(true);
            rocketBlock.SetActive(false);
            closeBlock.SetActive(true);
            closeBlock2.SetActive(true);
            sputnickArrowLeft.SetActive(true);
            sputnickArrowLRight.SetActive(true);
            optionBlock.SetActive(true);
            backPlanet.enabled = false;
        }
        if(PlayerPrefs.GetInt(upgradeUnlockerString)==2) {//close button arrow appear
            leftArrow.SetActive(false);
            rightArrow.SetActive(false);
            notifica1.SetActive(false);
            sputnickArrowLeft.SetActive(false);
            sputnickArrowLRight.SetActive(false);
            closeBlock.SetActive(false);
            closeArrowLeft.SetActive(true);
            closeArrowRight.SetActive(true);
            circle1.enabled = false;
            circle2.enabled = false;
            circle3.enabled = false;
            circle4.enabled = false;
            circle5.enabled = false;
            circle6.enabled = false;
            circle7.enabled = false;
            optionBlock.SetActive(true);
            backPlanet.enabled = false;
        }
        // Repeated each frame, so the three moon-canvas blockers can't be hidden by other code
        // until the saved step moves past 3.
        if(PlayerPrefs.GetInt(upgradeUnlockerString)==3) {//close & rocket button is disable, arrow moon appear, notifica2 appear for destination selection, close canvas appear
            closeBlock2.SetActive(false);
            closeArrowLeft.SetActive(false);
            closeArrowRight.SetActive(false);
            moonArrowLeft.SetActive(true);
            moonArrowRight.SetActive(true);
            notifica2.SetActive(true);
            circle1.enabled = false;
            circle2.enabled = false;
            circle3.enabled = false;
            circle4.enabled = false;
            circle5.enabled = false;
            circle6.enabled = false;
            closeBlockMoonCanvas1.SetActive(true);
            closeBlockMoonCanvas2.SetActive(true);
            closeBlockMoonCanvas3.SetActive(true);
            rocketBlock.SetActive(true);
            optionBlock.SetActive(true);
            backPlanet.enabled = false;
        }
        if(PlayerPrefs.GetInt(upgradeUnlockerString)==4) {//all the planets are disable except the moon, the arrow moon disapper, the option button disapper, the red button appear
            circle1.enabled = false;
            circle2.enabled = false;
            circle3.enabled = false;
            circle4.enabled = false;
            circle5.enabled = false;
            circle6.enabled = false;
            notifica2.SetActive(false);
            moonArrowLeft.SetActive(false);
            moonArrowRight.SetActive(false);
            closeBlockMoonCanvas1.SetActive(false);
            closeBlockMoonCanvas2.SetActive(false);
            closeBlockMoonCanvas3.SetActive(false);
            closeBlockMoonExplore1.SetActive(true);
            closeBlockMoonExplore2.SetActive(true);
            probeBlock.SetActive(true);
            rocketBlock.SetActive(true);
            optionBlock.SetActive(true);
            backPlanet.enabled = false;
        }
        // Because this runs every frame, the moon box collider stays off through step 6 and only
        // returns when step 7 is saved.
        if(PlayerPrefs.GetInt(upgradeUnlockerString)==5) {//open the 1:th box
            circle1.enabled = false;
            circle2.enabled = false;
            circle3.enabled = false;
            circle4.enabled = false;
            circle5.enabled = false;
            circle6.enabled = false;
            circle7.enabled = false;
            boxLeftArrow.SetActive(true);
            boxRightArrow.SetActive(true);
            MoonCollider.enabled = false;
            probeBlock.SetActive(false);
            rocketBlock.SetActive(true);
            optionBlock.SetActive(true);
            backPlanet.enabled = false;
        }
        if(PlayerPrefs.GetInt(upgradeUnlockerString)==6) {//bloccata per spiegare cos'è il pacchetto
            circle1.enabled = false;
            circle2.enabled = false;
            circle3.enabled = false;
            circle4.enabled = false;
            circle5.enabled = false;
            circle6.enabled = false;
            notifica3.SetActive(true);
            rocketBlock.SetActive(true);
            moonArrowLeft.SetActive(true);
            moonArrowRight.SetActive(true);
            optionBlock.SetActive(true);
            backPlanet.enabled = false;
        }
        
        // While step 7 is saved, the drain arrows and notifica4 are forced visible every frame.
        if(PlayerPrefs.GetInt(upgradeUnlockerString)==7) {//start to drain (& notifica4,5)
            notifica3.SetActive(false);
            notifica4.SetActive(true);//notifica4 che mi spiega com'è fatto il tempo di estrazione
            circle1.enabled = false;
            circle2.enabled = false;
            circle3.enabled = false;
            circle4.enabled = false;
            circle5.enabled = false;
            circle6.enabled = false;
            MoonCollider.enabled = true;
            StartDrainArrowLeft.SetActive(true);
            StartDrainArrowRight.SetActive(true); //appaiono le freccie per iniziare a estrarre
            DeactiveMoonClose1.SetActive(false);
            DeactiveMoonClose2.SetActive(false); //disappare la close vicino alla luna
            rocketBlock.SetActive(true);
            upgradeBlock.SetActive(true);
            optionBlock.SetActive(true);
            backPlanet.enabled = false;
        }
        
        if(PlayerPrefs.GetInt(upgradeUnlockerString)==8) {//collect arrow wl medium (& notifica5,6)
            circle1.enabled = false;
            circle2.enabled = false;
            circle3.enabled = false;
            circle4.enabled = false;
            circle5.enabled = false;
            circle6.enabled = false;
            MoonCollider.enabled = true;
            DeactiveMoonClose1.SetActive(false);
            DeactiveMoonClose2.SetActive(false);//disappare la close vicino alla luna
            StartDrainArrowLeft.SetActive(false);
            StartDrainArrowRight.SetActive(false); // disappaion le freccie rosa
            collectResArrowLeft.SetActive(true);
            collectResArrowRight.SetActive(true);//appaiono le freccie blu
            rocketBlock.SetActive(true);
            upgradeBlock.SetActive(true);
            notifica4.SetActive(false);
            notifica5.SetActive(true);
            optionBlock.SetActive(true);
            backPlanet.enabled = false;
        }
        // The close object near the moon is forced visible each frame only during this step; steps
        // 7, 8 and 10 force it hidden.
        if(PlayerPrefs.GetInt(upgradeUnlockerString)==9) {//ti ricolleghiu al close button
            circle1.enabled = false;
            circle2.enabled = false;
            circle3.enabled = false;
            circle4.enabled = false;
            circle5.enabled = false;
            circle6.enabled = false;
            DeactiveMoonClose1.SetActive(false);
            DeactiveMoonClose2.SetActive(true);//appaiono la close vicino alla luna
            collectResArrowLeft.SetActive(false);
            collectResArrowRight.SetActive(false);//disappaiono le freccie viola
            closeMoonArrowLeft.SetActive(true);
            closeMoonArrowRight.SetActive(true);//appaiono le freccie arancioni
            rocketBlock.SetActive(true);
            upgradeBlock.SetActive(false);
            optionBlock.SetActive(true);
            backPlanet.enabled = false;
        }
        if(PlayerPrefs.GetInt(upgradeUnlockerString)==10) {//ripristino la luna e click button
            circle1.enabled = false;
            circle2.enabled = false;
            circle3.enabled = false;
            circle4.enabled = false;
            circle5.enabled = false;
            circle6.enabled = false;
            MoonCollider.enabled = false;
            closeMoonArrowLeft.SetActive(false);
            closeMoonArrowRight.SetActive(false);
            DeactiveMoonClose2.SetActive(false);//disappare la close vicino alla luna
            notifica5.SetActive(false);
            notifica6.SetActive(true);
            moonArrowLeft.SetActive(false);
            moonArrowRight.SetActive(false);
            rocketBlock.SetActive(true);
            optionBlock.SetActive(true);
            backPlanet.enabled = false;
        }
        // Reached when another script saves 11 during play. It does the same unlocking as Start's
        // step 11 and writes 12 so it fires only once.
        if(PlayerPrefs.GetInt(upgradeUnlockerString)==11) {//abiliti i bottoni desable
            MoonCollider.enabled = true;
            buttonBlocker.SetActive(false);
            rocketBlock.SetActive(false);
            DeactiveMoonClose2.SetActive(true);
            DeactiveMoonClose1.SetActive(true);//appaiono la close vicino alla luna
            rocketBlock.SetActive(false);
            // Needs an active object named PlanetsCollector with a PlanetsActivator, as in Start.
            GameObject.Find("PlanetsCollector").GetComponent<PlanetsActivator>().activate();
            PlayerPrefs.SetInt(upgradeUnlockerString,12);
            optionBlock.SetActive(true);
            // Here backPlanet is enabled directly. Update's step 12 block never touches it, so on
            // later frames it keeps whatever state it has.
            backPlanet.enabled = true;
        }
        // From here on, Update only keeps the options blocker hidden each frame.
        if(PlayerPrefs.GetInt(upgradeUnlockerString)==12) {//abiliti i bottoni desable    
            optionBlock.SetActive(false);
        }
        
    }
}
