/*
 * Runs one explorable map slot: it sends a free probe there, shows the remaining travel time, and
 * finishes the slot when that time reaches zero. The slot's state lives in PlayerPrefs under the
 * id taken from the parent MapInstantiator. StartCount picks a probe, stores the assignment and
 * the travel time, and sets state 1. From then on, Update copies the stored remaining time back
 * each frame. Once that time is zero or less, Update marks the slot done, returns a probe to the
 * counter and destroys this object. Update also recolours the explore button by probe
 * availability, and the SpeedUpTime handlers pass taps on to the NotificationCenter.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;

public class Exploring : MonoBehaviour
{
		/// <summary>
		/// Slot difficulty. Levels 3 and 4 use only probe3; any other value tries probe1, then
		/// probe2. StartCount compares it against each probe's getLevel.
		/// </summary>
		public float level;
		public float timeToElapse;
		public Text timeCounter;
		public GameObject activator;
		public GameObject sondaDeActivator;
		public GameObject closeCanvas;
		public GameObject instantiatorOff;
		public GameObject redStripes;
		public bool isTutorial;
		public GameObject box;
		Vector3 random = new Vector3 (0f, 0f, 0f);
		private NotificationCenter notCen;
		/// <summary>
		/// Set once a probe is travelling (state 1). While it is set, Update overwrites
		/// timeToElapse from PlayerPrefs every frame.
		/// </summary>
		private bool startCount;
		public bool stopCount;
		public float speedUpTime;
		/// <summary>
		/// Key prefix for this slot. The bare key holds the state code, id+"time" the remaining
		/// seconds, and id+"notifyProbe" a flag that StartCount resets.
		/// </summary>
		private String id;
		/// <summary>
		/// Counter of free probes: StartCount subtracts one when it assigns a probe, and the
		/// completion branch of Update adds one back.
		/// </summary>
		private const String probeLeft = "probeLeft";
		/// <summary>
		/// Both keys get the probe number appended, e.g. "probeCheck2", and link that probe to this
		/// slot's id.
		/// </summary>
		private const String idProbeCheck = "probeCheck";
		private const String idProbeObject = "probeObject";
		public Image buttonPanel;
		public Text exploreText;
		public GameObject minusOne;
		public RectTransform transf;
		public bool isMoon;
		public Rocket rocket;
		public GameObject casellaSbarrata;
		public Text countdown;
		public bool higherLevel;
		public GameObject panelToOpen;
		/// <summary>
		/// Tutorial step shared with ForewardBotton. Here a moon slot moves it from 3 to 4 when a
		/// probe is sent and from 4 to 6 on arrival.
		/// </summary>
		private const String upgradeUnlockerString = "upgradeUnlockerString";
		private Probe probe1, probe2, probe3;
		/// <summary>
		/// Seconds since the last speed-up tap; Update turns the countdown back to white after 0.1
		/// seconds.
		/// </summary>
		private float timerTap;

		void Start ()
		{
				timerTap = 0;
				probe1 = GameObject.Find ("Sonda1").GetComponent<Probe> ();
				probe2 = GameObject.Find ("Sonda2").GetComponent<Probe> ();
				probe3 = GameObject.Find ("Sonda3").GetComponent<Probe> ();
				notCen = GameObject.Find ("NotificationCenter").GetComponent<NotificationCenter> ();
				id = GetComponentInParent<MapInstantiator> ().id;
				this.startCount = false;
				this.stopCount = false;
				// State 1 means a probe is travelling. States 2 and 3 show the activator, and
				// state 4 shows casellaSbarrata. Any other value, including 0 for a missing key,
				// leaves the slot idle.
				if (PlayerPrefs.GetInt (id) == 1) {
						// In godMode the time is forced to 0, so the first Update runs the
						// completion branch at once.
						if (GameObject.Find ("GameData").GetComponent<GameData> ().godMode) {
								timeToElapse = 0;
						} else {
								timeToElapse = PlayerPrefs.GetFloat (id + "time");
						}
						this.startCount = true;
				}
				if ((PlayerPrefs.GetInt (id) == 2) || (PlayerPrefs.GetInt (id) == 3)) {
						activator.SetActive (true);
				}
				if (PlayerPrefs.GetInt (id) == 4) {
						casellaSbarrata.SetActive (true);
				}
		}

		public GameObject videoBlock;
		// Update is called once per frame
		void Update ()
		{
				if (Advertisement.IsReady()) {
					videoBlock.SetActive (false);	
				} else {
					videoBlock.SetActive(true);
				}

				// Completion branch. State 2 is written before the PlanetsActivator refresh, and a
				// parent tagged "isEmpty" then replaces it with 4.
				if (timeToElapse <= 0) {
						this.sondaDeActivator.SetActive (false);
						this.activator.SetActive (true);
						this.closeCanvas.SetActive (false);
						this.instantiatorOff.SetActive (false);
						PlayerPrefs.SetInt (id, 2);
						GameObject.Find ("PlanetsCollector").GetComponent<PlanetsActivator> ().deactivate ();
						GameObject.Find ("PlanetsCollector").GetComponent<PlanetsActivator> ().activate ();
						if (transform.parent.tag == "isEmpty") {
								PlayerPrefs.SetInt (id, 4);
						}
						this.stopCount = false;
						PlayerPrefs.SetInt (probeLeft, PlayerPrefs.GetInt (probeLeft) + 1);
						if (isTutorial) {
								box.SetActive (false);
						} else {
								box.SetActive (true);
						}
						// Unity defers Destroy to the end of the frame, so the rest of this Update
						// still runs once more.
						Destroy (this.gameObject);
						if (isMoon) {
								if (PlayerPrefs.GetInt (upgradeUnlockerString) == 4) {
										PlayerPrefs.SetInt (upgradeUnlockerString, 6);
								}
						}
				}
				if (this.startCount) {
						if (GameObject.Find ("GameData").GetComponent<GameData> ().godMode) {
								timeToElapse = 0;
						} else {
								timeToElapse = PlayerPrefs.GetFloat (id + "time");
						}
				}
				// Example: 3725.9 seconds gives h=1, m=62%60=2 and s=3725%60=5, shown as
				// "01:02:05". Hours are not capped, so 100 hours shows as "100".
				string h = "" + (int)(timeToElapse / 3600);
				string m = "" + ((int)(timeToElapse / 60)) % 60;
				string s = "" + (int)timeToElapse % 60;
				if (h.Length < 2)
						h = "0" + h;
				if (m.Length < 2)
						m = "0" + m;
				if (s.Length < 2)
						s = "0" + s;
				this.timeCounter.text = "" + h + ":" + m + ":" + s;
				Probe probe = null;
				bool isArriving = false;
				// Availability only asks for a READY, enabled probe; unlike StartCount it ignores
				// the probe's level. The loop visits probe1, then probe2, and stops at the first
				// match.
				if (level == 3 || level == 4) {
						probe = probe3;
						if (probe.getStatus () == "READY" && probe.enabled) {
								isArriving = true;
						}
				} else {		
						for (int i = 1; i < 3 && !isArriving; i++) {
								switch (i) {
								case 1:
										probe = probe1;
										break;
								case 2:
										probe = probe2;
										break;
								}
								if (probe.getStatus () == "READY" && probe.enabled) {
										isArriving = true;
								}
						}
				}
				if (!isArriving) {
						buttonPanel.color = new Color (255, 0, 0);
						exploreText.color = Color.red;
						exploreText.text = LanguageManager.Instance.GetLocalizedString ("spacecraft_not_available").ToUpper ();
						exploreText.gameObject.GetComponent<RectTransform> ().anchorMin = new Vector2 (0.5f, 0.5f); 
						exploreText.gameObject.GetComponent<RectTransform> ().anchorMax = new Vector2 (0.5f, 0.5f);
						exploreText.gameObject.GetComponent<RectTransform> ().pivot = new Vector2 (0.5f, 0.5f);
						// The same text gets a different vertical offset: -7.3 when the parent's
						// name contains "Explore", otherwise -43.3.
						if (exploreText.transform.parent.name.Contains ("Explore")) {
								GUIManager.Instance.ModifyText (exploreText, 11, 15, 0f, -7.3f, 70, 21.5f, TextAnchor.MiddleCenter);
						} else {
								GUIManager.Instance.ModifyText (exploreText, 11, 15, 0f, -43.3f, 70, 21.5f, TextAnchor.MiddleCenter); 
						}

				} else {
						buttonPanel.color = new Color (255, 255, 255);
						exploreText.color = Color.white;
						exploreText.text = LanguageManager.Instance.GetLocalizedString ("explore").ToUpper ();
						exploreText.gameObject.GetComponent<RectTransform> ().anchorMin = new Vector2 (0.5f, 0.5f); 
						exploreText.gameObject.GetComponent<RectTransform> ().anchorMax = new Vector2 (0.5f, 0.5f);
						exploreText.gameObject.GetComponent<RectTransform> ().pivot = new Vector2 (0.5f, 0.5f);
						if (exploreText.transform.parent.name.Contains ("Explore")) {
								GUIManager.Instance.ModifyText (exploreText, 11, 15, 0f, -7.3f, 70, 21.5f, TextAnchor.MiddleCenter);
						} else {
								GUIManager.Instance.ModifyText (exploreText, 11, 15, 0f, -43.3f, 70, 21.5f, TextAnchor.MiddleCenter); 
						}
				}
				timerTap += Time.deltaTime;
				if (timerTap >= 0.1f) {
						this.countdown.color = Color.white;
				}

		}

		public void StartCount ()
		{
				Probe probe = null;
				bool isArriving = false;
				int number = 0;
				// probe3 is accepted when its level + 2 >= the slot level, e.g. probe level 1 at
				// slot level 3.
				if (level == 3 || level == 4) {
						probe = probe3;
						if (probe.getStatus () == "READY" && probe.getLevel () + 2 >= level) {
								probe.setId (id);
								isArriving = true;
								number = probe.getNumber ();
						}
						// With higherLevel set, a READY probe whose level is at least 1 but below
						// the slot level opens panelToOpen. This can happen in the same call as a
						// successful assignment, e.g. probe3 at level 2 for slot level 4.
						if (probe.getStatus () == "READY" && probe.getLevel () < level && probe.getLevel () >= 1 && higherLevel) {
								panelToOpen.SetActive (true);
						}
				} else {		
						// probe1 and probe2 need level >= slot level. If probe1 fails, it may open
						// the panel before probe2 is accepted.
						for (int i = 1; i < 3 && !isArriving; i++) {
								switch (i) {
								case 1:
										probe = probe1;
										break;
								case 2:
										probe = probe2;
										break;
								}
								if (probe.getStatus () == "READY" && probe.getLevel () >= level) {
										probe.setId (id);
										isArriving = true;
										number = probe.getNumber ();
								}
								if (probe.getStatus () == "READY" && probe.getLevel () < level && probe.getLevel () >= 1 && higherLevel) {
										panelToOpen.SetActive (true);
								}
						}
				}
				if (isArriving) {
						// Records which slot this numbered probe was sent to.
						PlayerPrefs.SetInt (idProbeCheck + number, 1);
						PlayerPrefs.SetString (idProbeObject + number, id);
				// shipVelocized fixes the trip at 30 seconds instead of this slot's timeToElapse.
				if (GameObject.Find ("GameData").GetComponent<GameData> ().shipVelocized) {
							PlayerPrefs.SetFloat (id + "time", 30);
						} else {
							PlayerPrefs.SetFloat (id + "time", timeToElapse);
						}
						PlayerPrefs.SetInt (id + "notifyProbe", 0);
						notCen.updateValues ();
						PlayerPrefs.SetInt (id, 1);
						this.stopCount = true;
						// From the next frame on, Update reads the stored time instead of the
						// Inspector value.
						this.startCount = true;
						PlayerPrefs.SetInt (probeLeft, PlayerPrefs.GetInt (probeLeft) - 1);
				if (isMoon) {
						if (PlayerPrefs.GetInt (upgradeUnlockerString) == 3) {
								PlayerPrefs.SetInt (upgradeUnlockerString, 4);
						}
				}
				if (Advertisement.IsReady()) {
					videoBlock.SetActive (false);	
				} else {
					videoBlock.SetActive(true);
				}
				// Closes any panel the level checks above opened in this call, since a probe was
				// assigned after all.
				if (panelToOpen != null) {
					if (panelToOpen.activeInHierarchy) {
						panelToOpen.SetActive(false);
					}
				}
				}
		}

		/// <summary>
		/// Resets timerTap so the countdown stays orange for at least 0.1 seconds before Update
		/// whitens it. The slot id is passed to notCen.probeClick.
		/// </summary>
		public void SpeedUpTime ()
		{
		if (Options.getSfx ()) {
			AudioSource.PlayClipAtPoint (tap, Vector3.zero);
		}
				timerTap = 0;
				this.countdown.color =  new Color32 (255, 156, 0, 255);
				notCen.probeClick (id);
		}
		/// <summary>
		/// Same as SpeedUpTime, but it forwards the id to probeClickBeta.
		/// </summary>
		public void SpeedUpTimeBeta ()
		{
				if (Options.getSfx ()) {
						AudioSource.PlayClipAtPoint (tap, Vector3.zero);
				}
				timerTap = 0;
				this.countdown.color =  new Color32 (255, 156, 0, 255);
				notCen.probeClickBeta (id);
		}
		public AudioClip tap;
		public UnityAds_CS unityAds;
		/// <summary>
		/// Puts the ad component into ProbeHalf mode with canHalfProbe enabled, then plays a video
		/// tagged with this slot's id.
		/// </summary>
		public void ShowVideo(){
			GoogleAnalyticsV3.instance.LogScreen("VideoStart");
			unityAds.advert = UnityAds_CS.Advertise.ProbeHalf;
			unityAds.canHalfProbe = true;
			unityAds.PlayVideo(id);
		}
}
