/*
 * Turns the clickable colliders of each map object under this transform on or off, and fills each
 * object's panels with upper-cased localized text. The gate is a saved progress value in
 * PlayerPrefs, keyed by each object's MapInstantiator id. Start runs activate, so the saved state
 * decides at load which objects respond to clicks. deactivate shuts every collider without reading
 * prefs. Localize picks a branch by substring of each child's name, fills named UI labels, calls
 * GUIManager for per-label layout and switches fonts through ModifyTextFont. Each branch ends with
 * LocalizeCanvasInstantiator; a name holding two keywords runs both branches.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetsActivator : MonoBehaviour {

	// Use this for initialization
	void Start () {
        activate();	
	}
	public void deactivate()
    {

        // Every direct child must carry a CircleCollider2D, or GetComponent returns null and the
        // assignment throws.
        foreach (Transform item in transform)
        {
            item.gameObject.GetComponent<CircleCollider2D>().enabled = false;
            // Only grandchildren tagged celestialBody or isInstantiator are touched; other
            // children keep their colliders as they are.
            foreach (Transform child in item.transform)
            {
                if (child.tag == "celestialBody")
                    child.gameObject.GetComponent<BoxCollider2D>().enabled = false;

                if (child.tag == "isInstantiator")
                    child.gameObject.GetComponent<CircleCollider2D>().enabled = false;
            }
        }
    }
    
    /// <summary>
    /// Only ever enables colliders and never disables them, so anything left on before the call
    /// stays on whatever the saved value says.
    /// </summary>
    public void activate()
    {
        foreach (Transform item in transform)
        {
            // Every direct child must carry a MapInstantiator; its id is the PlayerPrefs key for
            // that object's progress.
            string namePrefs = item.gameObject.GetComponent<MapInstantiator>().id;
            // A missing key reads as 0, so an object with no saved progress gets every collider
            // enabled. With a saved value of 3 the item's own collider is left untouched while
            // both tagged children are enabled. With 4 or more nothing is enabled here.
            if (PlayerPrefs.GetInt(namePrefs) < 2)
                item.gameObject.GetComponent<CircleCollider2D>().enabled = true;
            foreach (Transform child in item.transform)
            {
                if (child.tag == "celestialBody" && PlayerPrefs.GetInt(namePrefs) < 4)
                    child.gameObject.GetComponent<BoxCollider2D>().enabled = true;

                if (child.tag == "isInstantiator" && PlayerPrefs.GetInt(namePrefs) < 4)
                    child.gameObject.GetComponent<CircleCollider2D>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Lookups use exact hierarchy names, including the trailing space in "Max " and the "(1)"
    /// suffixes. A renamed or missing child makes FindChild return null, and the chained call then
    /// throws.
    /// </summary>
    public void Localize()
    {
        foreach (Transform item in transform)
        {
            // LUNA
            if (item.name.Contains("Moon"))
            {
                // The Moon branch is the only one that fills a level, capacity, upgrade-cost and
                // start-drain panel.
                Transform canvas = item.FindChild("MoonCanvas");
                (canvas.FindChild("MoonText").GetComponent<Text>()).text = LanguageManager.Instance.GetLocalizedString("moon_map_panel_2").ToUpper(); //antico terreno   (TITOLO)
                // The numbers are fixed per label and passed as is to GUIManager.ModifyText, whose
                // meaning is defined there.
                GUIManager.Instance.ModifyText((canvas.FindChild("MoonText").GetComponent<Text>()), 1, 15, -6.76f, 31.617f, 113.4f, 12.9f, TextAnchor.MiddleLeft);
                (canvas.FindChild("Tot").GetComponent<Text>()).text = LanguageManager.Instance.GetLocalizedString("moon_map_panel_1").ToUpper(); //menu del luogo: Attira risorse (in alto a sinistra)
                (canvas.FindChild("ButtonTake").FindChild("ResDrainerText (1)").GetComponent<Text>()).text = LanguageManager.Instance.GetLocalizedString("collect").ToUpper(); //riscuoti (centrale)
                // Applies the shared pixel font and tight spacing only to the collect label, not
                // to the other Moon labels.
                ModifyTextFont((canvas.FindChild("ButtonTake").FindChild("ResDrainerText (1)").GetComponent<Text>()));
                (canvas.FindChild("ResMaxText").GetComponent<Text>()).text = LanguageManager.Instance.GetLocalizedString("moon_map_panel_3").ToUpper(); //Max capacità
                (canvas.FindChild("ButtonUpgrade").FindChild("Text").GetComponent<Text>()).text = LanguageManager.Instance.GetLocalizedString("upgrade").ToUpper();               //Aumenta capacità(centrale verde)
                // Uses ModifyText2, a different GUIManager call from the other labels, with its
                // own fixed numbers.
                GUIManager.Instance.ModifyText2((canvas.FindChild("ButtonUpgrade").FindChild("Text").GetComponent<Text>()), 10.8f, -11.4f, 2.2f, 8.2f, TextAnchor.MiddleCenter);
                (canvas.FindChild("ButtonUpgrade").FindChild("CostDisplayer").GetComponent<Text>()).text = LanguageManager.Instance.GetLocalizedString("cost").ToUpper();       //Displayer del costo corrente
                (canvas.FindChild("StartDrainButton").FindChild("Start").GetComponent<Text>()).text = LanguageManager.Instance.GetLocalizedString("start").ToUpper();      //start del bottone inizio saccheggio
                (canvas.FindChild("StartDrainButton").FindChild("Display Res").GetComponent<Text>()).text = LanguageManager.Instance.GetLocalizedString("res").ToUpper();
                (canvas.FindChild("Level Display").GetComponent<Text>()).text = LanguageManager.Instance.GetLocalizedString("lv").ToUpper();
                (canvas.FindChild("RPM (1)").GetComponent<Text>()).text = LanguageManager.Instance.GetLocalizedString("rps").ToUpper();
                (canvas.FindChild("Max ").GetComponent<Text>()).text = LanguageManager.Instance.GetLocalizedString("max").ToUpper();

                // The Moon's explore text sits under the "Explore (1)" child of its instantiator
                // canvas.
                LocalizeCanvasInstantiator(item.FindChild("CanvasInstatiatorMoon"), "Explore (1)");
            }

            // ASTEROIDE
            if (item.name.Contains("Asteroid"))
            {
                (item.FindChild("BoxNotifica").FindChild("Box Notifica").FindChild("Text").GetComponent<Text>()).text = LanguageManager.Instance.GetLocalizedString("map_notification_3").ToUpper();
                // Here the notification text is set before its layout call; the BlackHole branch
                // applies the font before the layout.
                GUIManager.Instance.ModifyText((item.FindChild("BoxNotifica").FindChild("Box Notifica").FindChild("Text").GetComponent<Text>()), 0, 17, -11.3f, -2.5f, 104.6f, 35.9f, TextAnchor.MiddleLeft);
                ModifyTextFont((item.FindChild("BoxNotifica").FindChild("Box Notifica").FindChild("Text").GetComponent<Text>()));
                // Destroy removes the second notification label at the end of the frame. A later
                // Localize call on the same hierarchy would find no "Text (1)", and accessing
                // .gameObject on null throws.
                Destroy(item.FindChild("BoxNotifica").FindChild("Box Notifica").FindChild("Text (1)").gameObject);
                // The asteroid panel labels live under a separate CanvasAsteroide child, not under
                // BoxNotifica.
                Transform canvasAsteroide = item.FindChild("CanvasAsteroide");
                canvasAsteroide.FindChild("AsteroidText").GetComponent<Text>().text = LanguageManager.Instance.GetLocalizedString("asteroid").ToUpper();
                // Both "scritta" labels get the pixel font after their text is set.
                canvasAsteroide.FindChild("scritta").GetComponent<Text>().text = LanguageManager.Instance.GetLocalizedString("asteroid_map_panel_1").ToUpper();
                ModifyTextFont(canvasAsteroide.FindChild("scritta").GetComponent<Text>());
                canvasAsteroide.FindChild("scritta (1)").GetComponent<Text>().text = LanguageManager.Instance.GetLocalizedString("asteroid_map_panel_2").ToUpper();
                ModifyTextFont(canvasAsteroide.FindChild("scritta (1)").GetComponent<Text>());

                // An empty string tells LocalizeCanvasInstantiator that the asteroid's explore
                // label sits directly under its canvas rather than under a button.
                LocalizeCanvasInstantiator(item.FindChild("CanvasInstatiatorAsteroide"), string.Empty);
            }

            // BLACKHOLE
            if (item.name.Contains("BlackHole"))
            {
                (item.FindChild("BoxNotifica").FindChild("Box Notifica").FindChild("Text").GetComponent<Text>()).text = LanguageManager.Instance.GetLocalizedString("map_notification_5").ToUpper();
                ModifyTextFont((item.FindChild("BoxNotifica").FindChild("Box Notifica").FindChild("Text").GetComponent<Text>()));
                // The notification layout differs from the Asteroid, None and Comet boxes only in
                // its last numbers, because this label is taller.
                GUIManager.Instance.ModifyText((item.FindChild("BoxNotifica").FindChild("Box Notifica").FindChild("Text").GetComponent<Text>()), 0, 17, -11.3f, -0.6f, 108f, 57.6f, TextAnchor.MiddleLeft);
                Transform canvas = item.FindChild("BlackHoleCanvas");
                canvas.FindChild("Text").GetComponent<Text>().text = LanguageManager.Instance.GetLocalizedString("worm_hole_panel_1").ToUpper();
                GUIManager.Instance.ModifyText((canvas.FindChild("Text").GetComponent<Text>()), 5, 20, 24.8f, 2.9f, 90.7f, 25.3f, TextAnchor.MiddleCenter);
                ModifyTextFont((canvas.FindChild("Text").GetComponent<Text>()));
                // The extra label in the black hole panel is removed the same way as in the
                // notification boxes, so the same run-once rule applies.
                Destroy(canvas.FindChild("Text (1)").gameObject);
                (canvas.FindChild("BlackHoleText").GetComponent<Text>()).text = LanguageManager.Instance.GetLocalizedString("worm_hole").ToUpper();     // Buco nero
                // Layout is applied before the text here; both calls act on the same label found
                // by the same path.
                GUIManager.Instance.ModifyText(canvas.FindChild("ImagePanel (1)").FindChild("Text").GetComponent<Text>(), 0, 17, -11.7f, -2.6f, 82.4f, 30.6f, TextAnchor.MiddleLeft);
                canvas.FindChild("ImagePanel (1)").FindChild("Text").GetComponent<Text>().text = LanguageManager.Instance.GetLocalizedString("wormhole_notification_3").ToUpper();
                ModifyTextFont(canvas.FindChild("ImagePanel (1)").FindChild("Text").GetComponent<Text>());

                // The black hole uses a canvas named CanvasInstatiatorNone, with its explore
                // button under "Explore" without a suffix.
                LocalizeCanvasInstantiator(item.FindChild("CanvasInstatiatorNone"), "Explore");
            }

            // VUOTO
            if (item.name.Contains("None"))
            {
                (item.FindChild("BoxNotifica").FindChild("Box Notifica").FindChild("Text").GetComponent<Text>()).text = LanguageManager.Instance.GetLocalizedString("map_notification_1").ToUpper();
                ModifyTextFont((item.FindChild("BoxNotifica").FindChild("Box Notifica").FindChild("Text").GetComponent<Text>()));
                GUIManager.Instance.ModifyText((item.FindChild("BoxNotifica").FindChild("Box Notifica").FindChild("Text").GetComponent<Text>()), 0, 17, -11.3f, -2.5f, 104.6f, 35.9f, TextAnchor.MiddleLeft);

                // The empty-space object shares the CanvasInstatiatorNone name but its button is
                // "Explore (1)".
                LocalizeCanvasInstantiator(item.FindChild("CanvasInstatiatorNone"), "Explore (1)");
            }

            // METEORITE
            if (item.name.Contains("Comet"))
            {
                (item.FindChild("BoxNotifica").FindChild("Box Notifica").FindChild("Text").GetComponent<Text>()).text = LanguageManager.Instance.GetLocalizedString("map_notification_2").ToUpper();
                ModifyTextFont((item.FindChild("BoxNotifica").FindChild("Box Notifica").FindChild("Text").GetComponent<Text>()));
                GUIManager.Instance.ModifyText((item.FindChild("BoxNotifica").FindChild("Box Notifica").FindChild("Text").GetComponent<Text>()), 0, 17, -11.3f, -2.5f, 104.6f, 35.9f, TextAnchor.MiddleLeft);
                // As in the asteroid branch, the second notification label is destroyed, so this
                // branch also expects to run once per hierarchy.
                Destroy(item.FindChild("BoxNotifica").FindChild("Box Notifica").FindChild("Text (1)").gameObject);
                Transform canvas = item.FindChild("CanvasMeteorite1");
                canvas.FindChild("scritta").GetComponent<Text>().text = LanguageManager.Instance.GetLocalizedString("next_passage").ToUpper();
                ModifyTextFont((canvas.FindChild("scritta").GetComponent<Text>()));
                // The "next passage" label is top-aligned, unlike the other labels set through
                // ModifyText.
                GUIManager.Instance.ModifyText((canvas.FindChild("scritta").GetComponent<Text>()), 1, 20, 24.8f, 7.7f, 96.5f, 17.3f, TextAnchor.UpperCenter);
                (canvas.FindChild("MeteorRainText").GetComponent<Text>()).text = LanguageManager.Instance.GetLocalizedString("comet_swarm_panel_1").ToUpper();

                // Passes the Comet object's own instantiator canvas with the "Explore (1)" button.
                LocalizeCanvasInstantiator(item.FindChild("CanvasInstatiatorMeteorite1"), "Explore (1)");
            }
        }
    }

    /// <summary>
    /// explore names the button child that holds the "Text" label; an empty string means the label
    /// is a direct child of the canvas.
    /// </summary>
    private void LocalizeCanvasInstantiator(Transform canvasInstantiator, string explore)
    {
        if (explore != string.Empty)
        {
            canvasInstantiator.FindChild(explore).FindChild("Text").GetComponent<Text>().text = LanguageManager.Instance.GetLocalizedString("explore").ToUpper();
            // Every explore label gets size 18, whichever path found it.
            canvasInstantiator.FindChild(explore).FindChild("Text").GetComponent<Text>().fontSize = 18;
        }
        else
        {
            canvasInstantiator.FindChild("Text").GetComponent<Text>().text = LanguageManager.Instance.GetLocalizedString("explore").ToUpper();
            canvasInstantiator.FindChild("Text").GetComponent<Text>().fontSize = 18;
        }

        // The canvas must have a "Distance" child with a Text component in every branch.
        canvasInstantiator.FindChild("Distance").GetComponent<Text>().text = LanguageManager.Instance.GetLocalizedString("distance").ToUpper();
        canvasInstantiator.FindChild("Distance").GetComponent<Text>().text = LanguageManager.Instance.GetLocalizedString("no_data").ToUpper();
    }

    /// <summary>
    /// Shared styling for labels that get the pixel font: the font is loaded from a Resources
    /// folder by path on each call.
    /// </summary>
    private void ModifyTextFont(Text text)
    {
        // Resources.Load returns null if no Font exists at this path under a Resources folder.
        text.font = Resources.Load<Font>("Fonts/PixelUniCode");
        // A line spacing below 1 pulls multi-line labels closer together.
        text.lineSpacing = 0.7f;
    }
}
