/*
 * Builds the cosmetics shop. Start creates one row for each water, glass and pencil defined in
 * Cosmetics, initialises it from its id, and keeps the rows in three lists. A click or an expired
 * timer on any row calls ResetStates, which re-runs Init on every row so the locked, unlocked and
 * equipped markers agree across the shop, and then refreshes the main scene. Back fades out,
 * unloads the Cosmetic scene and refreshes the main scene again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using Five;

namespace Water
{
	public class CosmeticController : SceneSingleton<CosmeticController>
	{
		/// <summary>
		/// Row display state: Locked when the item is not owned, Unlocked when it is owned,
		/// Equipped when it is owned and currently in use.
		/// </summary>
		public enum State
		{
			Locked,
			Unlocked,
			Equipped,
		}
		
		/// <summary>
		/// Filled in Start and read by ResetStates, so ResetStates needs Start to have run first.
		/// </summary>
		private List<CosmeticWaterItem> waterItems;
		private List<CosmeticGlassItem> glassItems;
		private List<CosmeticPencilItem> pencilItems;

		public RectTransform panelWater;
		public GameObject waterPrefab;
		
		public RectTransform panelGlass;
		public GameObject glassPrefab;
		
		public RectTransform panelPencil;
		public GameObject pencilPrefab;
		
		private void Start()
		{
			PanelFade.Hide();

			waterItems = new List<CosmeticWaterItem>();
			glassItems = new List<CosmeticGlassItem>();
			pencilItems = new List<CosmeticPencilItem>();
			
			for (var i = 0; i < Cosmetics.allWaters.Length; i++)
			{
				var cosmeticWater = Cosmetics.allWaters[i];
				
				// A clone copies the prefab's active flag, so each row is switched on explicitly
				// after Init.
				var waterItem = Instantiate(waterPrefab, panelWater).GetComponent<CosmeticWaterItem>();
				waterItem.Init(cosmeticWater.id);
				waterItem.gameObject.SetActive(true);
				
				// Re-initialising every row after any click is what moves the Equipped marker off
				// the item that was previously in use.
				waterItem.onClick.AddListener(ResetStates);
				waterItem.onDurationEnded.AddListener(ResetStates);
				
				waterItems.Add(waterItem);
			}
			
			for (var i = 0; i < Cosmetics.allGlasses.Length; i++)
			{
				var cosmeticGlass = Cosmetics.allGlasses[i];
				
				var glassItem = Instantiate(glassPrefab, panelGlass).GetComponent<CosmeticGlassItem>();
				glassItem.Init(cosmeticGlass.id);
				glassItem.gameObject.SetActive(true);
				
				glassItem.onClick.AddListener(ResetStates);
				glassItem.onDurationEnded.AddListener(ResetStates);
				
				glassItems.Add(glassItem);
			}
			
			for (var i = 0; i < Cosmetics.allPencils.Length; i++)
			{
				var cosmeticPencil = Cosmetics.allPencils[i];
				
				var pencilItem = Instantiate(pencilPrefab, panelPencil).GetComponent<CosmeticPencilItem>();
				pencilItem.Init(cosmeticPencil.id);
				pencilItem.gameObject.SetActive(true);
				
				pencilItem.onClick.AddListener(ResetStates);
				pencilItem.onDurationEnded.AddListener(ResetStates);
				
				pencilItems.Add(pencilItem);
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Releases assets that nothing references any more, such as sprites the rows loaded
			// through Resources.Load.
			Resources.UnloadUnusedAssets();
		}

		public void ResetStates()
		{
			for (var i = 0; i < waterItems.Count; i++)
			{
				// Init with the row's own id re-reads ownership, equipped state and timer state.
				waterItems[i].Init(waterItems[i].id);
			}

			for (var i = 0; i < glassItems.Count; i++)
			{
				glassItems[i].Init(glassItems[i].id);
			}
			
			for (var i = 0; i < pencilItems.Count; i++)
			{
				pencilItems[i].Init(pencilItems[i].id);
			}
			
			MainController.Instance.UpdateObjects();
		}
		
		public void Back()
		{
			PanelFade.Show(() => 
			{
				// The fade is hidden again in its own callback, just before the shop scene
				// unloads.
				PanelFade.Hide();
				SceneManager.UnloadSceneAsync("Cosmetic");
				MainController.Instance.UpdateObjects();
			});
		}
	}
}
