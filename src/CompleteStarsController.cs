/*
 * Shows the stars-complete popup, pops its pieces in one after another, and offers a rewarded
 * video. The caller registers a result callback with SetCallback. Back reports through that
 * callback whether the video was fully watched and then unloads the CompleteStars scene. Opening
 * the popup, pressing the video button and finishing the video each add 1 to their own SecurePrefs
 * counter.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
using System;
using System.Collections;
using DG.Tweening;
using DG.Tweening.Core;
using Five;

namespace Water
{
	public class CompleteStarsController : SceneSingleton<CompleteStarsController>
	{
		/// <summary>
		/// Called by Back with the watched flag; if it is left null, closing reports nothing.
		/// </summary>
		private Action<bool> callback;
		/// <summary>
		/// Becomes true only in the rewarded-ad completion delegate, so skipping reports false.
		/// </summary>
		private bool watched;
		
		public CanvasGroup canvasGroup;
		public RectTransform star1, star2, star3;
		public TextMeshProUGUI titleText; 
		public Button buttonWatchVideo, buttonSkip;

		public void SetCallback(Action<bool> callback)
		{
			this.callback = callback;
		}

		private IEnumerator Start()
		{
			// Every animated piece starts at zero scale, so the staggered pop-in below is what
			// reveals it.
			star1.transform.localScale = Vector3.zero;
			star2.transform.localScale = Vector3.zero;
			star3.transform.localScale = Vector3.zero;
			titleText.transform.localScale = Vector3.zero;
			buttonWatchVideo.transform.localScale = Vector3.zero;
			buttonSkip.transform.localScale = Vector3.zero;
			
			SecurePrefs.AddLong("tracker_collect_star_icon", 1);
			
			canvasGroup.alpha = 0;
			canvasGroup.DOFade(1, 0.2f);

			// Polls each frame until the 0.2 s fade is nearly complete, so the stars start only
			// once the panel is visible.
			while (canvasGroup.alpha < 0.9f)
			{
				yield return null;
			}

			star1.transform.DOScale(1, 0.33f).SetEase(Ease.OutBack);
			// The short waits stagger the OutBack pops: stars 0.05 s apart, then title and buttons
			// 0.1 s apart.
			yield return Wait.For(0.05f);

			star2.transform.DOScale(1, 0.33f).SetEase(Ease.OutBack);
			yield return Wait.For(0.05f);
			
			star3.transform.DOScale(1, 0.33f).SetEase(Ease.OutBack);
			yield return Wait.For(0.1f);

            titleText.transform.DOScale(1, 0.33f).SetEase(Ease.OutBack);
            yield return Wait.For(0.1f);

            buttonWatchVideo.transform.DOScale(1, 0.33f).SetEase(Ease.OutBack);
            yield return Wait.For(0.1f);

            buttonSkip.transform.DOScale(1, 0.33f).SetEase(Ease.OutBack);
		}

		public void Back()
		{
			if (callback != null)
			{
				callback(watched);
			}
			
			SceneManager.UnloadSceneAsync("CompleteStars");
		}

		public void WatchVideo()
		{
			SecurePrefs.AddLong("tracker_collect_star_push", 1);
			
			// watched is set before Back runs, so the callback receives true only after the ad
			// completes.
			AppController.Instance.ShowRewardedAd(delegate()
			{
				SecurePrefs.AddLong("tracker_collect_star_watch", 1);

				watched = true;
				Back();
			}, "complete_star");
		}
	}
}
