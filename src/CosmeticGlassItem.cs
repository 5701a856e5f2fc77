/*
 * Shows one shop row for a glass. Init loads the row's sprites and tint, works out Locked,
 * Unlocked or Equipped from ownership and the glass in use, and shows a countdown when the item
 * has a limited-time unlock. OnClick equips an owned glass, buys and equips it when the player has
 * enough coins, or otherwise opens the shop, and then raises onClick so the controller refreshes
 * every row. Update ticks the countdown and re-initialises the row when it runs out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using Five;

namespace Water
{
	public class CosmeticGlassItem : MonoBehaviour
	{
		/// <summary>
		/// Whole UTC seconds at the moment duration was read; the countdown is measured from this
		/// point.
		/// </summary>
		private long lastUpdatedDuration;
		/// <summary>
		/// Seconds of limited unlock left at lastUpdatedDuration; 0 or less means no timer is
		/// started.
		/// </summary>
		private float duration;
		
		public string id;
		
		public TextMeshProUGUI textPrice;
		public Image glass, faceIcon;
		public GameObject panelUnlocked, panelLocked, panelEquipped;
		public GameObject imageEquipped;
		public GameObject panelTimer;
		public TextMeshProUGUI panelTimerText;

		public AudioClip soundUnlock;

		public UnityEvent onClick, onDurationEnded;

		public void Init(string id)
		{
			this.id = id;
			
			var cosmetic = Cosmetics.GetGlass(id);
			textPrice.text = cosmetic.price.ToString();
			
			glass.sprite = cosmetic.LoadGlassSprite();
			glass.color = cosmetic.color;

			faceIcon.sprite = cosmetic.LoadFaceHappySprite();
			faceIcon.SetNativeSize();
			
			CosmeticController.State state = CosmeticController.State.Locked;

			if (Cosmetics.HasItem(Cosmetics.Type.Glass, cosmetic.id))
			{
				// Compares the glass in use with this row's glass as a reference to choose
				// Equipped over Unlocked.
				state = Cosmetics.GetUsedGlass() == cosmetic ? CosmeticController.State.Equipped : CosmeticController.State.Unlocked;
			}
			
			ChangeState(state);

			duration = Cosmetics.GetUnlockLimitedDuration(Cosmetics.Type.Glass, id);

			if (duration > 0)
			{
				// Dividing ticks by TicksPerSecond gives whole seconds, so the timer has
				// one-second resolution.
				lastUpdatedDuration = DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond;
				
				panelTimer.SetActive(true);
			}
		}

		public void ChangeState(CosmeticController.State state)
		{
			panelUnlocked.SetActive(state == CosmeticController.State.Unlocked);
			panelLocked.SetActive(state == CosmeticController.State.Locked);
			panelEquipped.SetActive(state == CosmeticController.State.Equipped);
			// The extra equipped marker follows the equipped panel's own active flag.
			imageEquipped.SetActive(panelEquipped.activeSelf);
		}

		public void OnClick()
		{
			var cosmetic = Cosmetics.GetGlass(id);

			if (Cosmetics.HasItem(Cosmetics.Type.Glass, cosmetic.id))
			{
				Cosmetics.UseItem(Cosmetics.Type.Glass, cosmetic.id);
			}
			else if (AppController.Instance.Coins >= cosmetic.GetPrice())
			{
				// Both the coin check and the charge use GetPrice, so a remote price overrides the
				// default one.
				AppController.Instance.AddCoins(-cosmetic.GetPrice(),
					"cosmetic_glass");
				
				Cosmetics.UnlockItem(Cosmetics.Type.Glass, cosmetic.id);
				Cosmetics.UseItem(Cosmetics.Type.Glass, cosmetic.id);
				
				AudioManager.Instance.Play(soundUnlock);
				
				Albeza.Tracker.Instance.Log("player.unlockCosmetic", Albeza.Tracker.PayloadBasic(), AppController.PayloadCosmetic(id.Replace("-", string.Empty), "glass", cosmetic.price));
			}
			else
			{
				AppController.Instance.OpenShop();
			}
			
			onClick.Invoke();
		}

		private void Update()
		{
			if (panelTimer.activeSelf)
			{
				// Time left is duration minus the seconds since Init; a duration of 3600 read 100
				// s ago gives 3500.
				var timer = Convert.ToInt64(duration - (DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond - lastUpdatedDuration));

				if (timer > 0)
				{
					panelTimerText.text = AppController.SecondsToTimer(timer);
				}
				else
				{
					panelTimer.SetActive(false);
					// Listeners run before this row re-initialises, so the controller re-reads
					// every row once the unlock lapses.
					onDurationEnded.Invoke();
					Init(id);
				}
			}
		}
	}
}
