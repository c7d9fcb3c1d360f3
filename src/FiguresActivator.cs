/*
 * Hides scene objects for shop purchases stored in PlayerPrefs. At Start, and whenever
 * updateDeactive is called, each float key from "shop2" to "shop18" with a value of at least 1
 * deactivates fixed entries of objToDeactiveteForId.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class FiguresActivator : MonoBehaviour
{

		/// <summary>
		/// Index i maps to key "shop"+(i+2), so the 17 keys run from "shop2" to "shop18".
		/// </summary>
		private const int shopDimension = 17;
		private string[] shopIds;
		/// <summary>
		/// Needs at least 13 entries: shop8 maps to 0, shop9 to 1–2, shop10 to 3–4, up to shop18 at
		/// 12. Keys shop2–shop7 and shop13 have no case.
		/// </summary>
		public List<GameObject> objToDeactiveteForId;
		// Use this for initialization
		void Start ()
		{
				shopIds = new string[shopDimension];
				for (int i = 0; i < shopDimension; i++) {
						shopIds [i] = "shop" + (i + 2);
				}
				updateDeactive ();
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}

		/// <summary>
		/// Only deactivates. An object hidden here is never shown again by this method, and running
		/// it twice has no further effect.
		/// </summary>
		public void updateDeactive ()
		{
				for (int i = 0; i < shopDimension; i++) {
						if (PlayerPrefs.GetFloat (shopIds [i]) >= 1) {
								switch (shopIds [i]) {
								case "shop8":
										objToDeactiveteForId [0].SetActive (false); 
										break;
								case "shop9":
										objToDeactiveteForId [1].SetActive (false); 
										objToDeactiveteForId [2].SetActive (false);
										break;
								case "shop10":
										objToDeactiveteForId [3].SetActive (false); 
										objToDeactiveteForId [4].SetActive (false);
										break;
								case "shop11":
										objToDeactiveteForId [5].SetActive (false); 
										break;
								case "shop12":
										objToDeactiveteForId [6].SetActive (false); 
										break;
								case "shop14":
										objToDeactiveteForId [7].SetActive (false); 
										break;
								case "shop15":
										objToDeactiveteForId [8].SetActive (false); 
										objToDeactiveteForId [9].SetActive (false); 
										break;
								case "shop16":
										objToDeactiveteForId [10].SetActive (false); 
										break;
								case "shop17":
										objToDeactiveteForId [11].SetActive (false); 
										break;
								case "shop18":
										objToDeactiveteForId [12].SetActive (false); 
										break;
								}
						}
				}
		}
}
