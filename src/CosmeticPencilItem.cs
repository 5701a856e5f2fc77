/*
 * Shows one shop row for a pencil, built like the glass row. Init sets the icon and ink colour,
 * chooses a state from ownership and the pencil in use, and starts a countdown for a limited-time
 * unlock. OnClick equips an owned pencil, buys and equips an affordable one, or opens the shop,
 * then raises onClick so the controller refreshes every row. Update counts down each frame and
 * re-initialises the row when time runs out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using Five;

namespace Water
{
	public class CosmeticPencilItem : MonoBehaviour
	{
		/// <summary>
		/// UTC time in whole seconds at which the remaining duration was read.
		/// </summary>
		private long lastUpdatedDuration;
		/// <summary>
		/// Seconds of limited unlock left when it was read; no timer is started unless this is
		/// above 0.
		/// </summary>
		private float duration;
		
		public string id;
		
		public TextMeshProUGUI textPrice;
		public Image pencilIcon, inkColor;
		public GameObject panelUnlocked, panelLocked, panelEquipped;
		public GameObject imageEquipped;
		public GameObject panelTimer;
		public TextMeshProUGUI panelTimerText;

		public AudioClip soundUnlock;

		public UnityEvent onClick, onDurationEnded;

		public void Init(string id)
		{
			this.id = id;
			
			var cosmetic = Cosmetics.GetPencil(id);
			textPrice.text = cosmetic.price.ToString();
			
			pencilIcon.sprite = cosmetic.LoadSprite();
			inkColor.color = cosmetic.inkColor;
			
			CosmeticController.State state = CosmeticController.State.Locked;

			if (Cosmetics.HasItem(Cosmetics.Type.Pencil, cosmetic.id))
			{
				// Equipped only when the pencil in use is this same object; otherwise an owned
				// pencil is Unlocked.
				state = Cosmetics.GetUsedPencil() == cosmetic ? CosmeticController.State.Equipped : CosmeticController.State.Unlocked;
			}
			
			ChangeState(state);
			
			duration = Cosmetics.GetUnlockLimitedDuration(Cosmetics.Type.Pencil, id);

			if (duration > 0)
			{
				// Starting point for the countdown; Update subtracts the seconds elapsed since
				// this value.
				lastUpdatedDuration = DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond;
				
				panelTimer.SetActive(true);
			}
		}

		public void ChangeState(CosmeticController.State state)
		{
			panelUnlocked.SetActive(state == CosmeticController.State.Unlocked);
			panelLocked.SetActive(state == CosmeticController.State.Locked);
			panelEquipped.SetActive(state == CosmeticController.State.Equipped);
			imageEquipped.SetActive(panelEquipped.activeSelf);
		}

		public void OnClick()
		{
			var cosmetic = Cosmetics.GetPencil(id);
			
			if (Cosmetics.HasItem(Cosmetics.Type.Pencil, cosmetic.id))
			{
				Cosmetics.UseItem(Cosmetics.Type.Pencil, cosmetic.id);
			}
			else if (AppController.Instance.Coins >= cosmetic.GetPrice())
			{
				// The charge uses GetPrice, the same value as the affordability check just above.
				AppController.Instance.AddCoins(-cosmetic.GetPrice(),
					"cosmetic_pencil");
				
				Cosmetics.UnlockItem(Cosmetics.Type.Pencil, cosmetic.id);
				Cosmetics.UseItem(Cosmetics.Type.Pencil, cosmetic.id);
				
				AudioManager.Instance.Play(soundUnlock);
				
				Albeza.Tracker.Instance.Log("player.unlockCosmetic", Albeza.Tracker.PayloadBasic(), AppController.PayloadCosmetic(id.Replace("-", string.Empty), "pencil", cosmetic.price));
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
				// With a duration of 60 read 45 s ago, 15 remains and is formatted by
				// SecondsToTimer; at 0 or below the branch below runs.
				var timer = Convert.ToInt64(duration - (DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond - lastUpdatedDuration));

				if (timer > 0)
				{
					panelTimerText.text = AppController.SecondsToTimer(timer);
				}
				else
				{
					panelTimer.SetActive(false);
					// Hides the timer first so this branch runs only once, then lets listeners
					// refresh the other rows before this row re-reads its state.
					onDurationEnded.Invoke();
					Init(id);
				}
			}
		}
	}
}
