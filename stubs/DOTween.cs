// Stand-in for DOTween (DG.Tweening): fade and scale tweens that advance on the player loop.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>
	/// The curve a tween follows.
	/// </summary>
	public enum Ease
	{
		OutQuad,
		OutBack,
	}

	/// <summary>
	/// Called when a tween ends.
	/// </summary>
	public delegate void TweenCallback();

	/// <summary>
	/// The tweens the game starts on its components.
	/// </summary>
	public static class ShortcutExtensions
	{
		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			var start = target.alpha;
			return new Tweener(duration, t => target.alpha = start + (endValue - start) * t);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			var start = target.localScale.x;
			return new Tweener(duration, t =>
			{
				var scale = start + (endValue - start) * t;
				target.localScale = new Vector3(scale, scale, scale);
			});
		}
	}
}

namespace DG.Tweening.Core
{
	/// <summary>
	/// One running tween: hands its eased progress to a setter each frame.
	/// </summary>
	public class Tweener
	{
		private readonly float duration;
		private readonly Action<float> setter;
		private float elapsed;
		private Ease ease = Ease.OutQuad;
		private TweenCallback onComplete;

		internal Tweener(float duration, Action<float> setter)
		{
			this.duration = duration;
			this.setter = setter;
			TweenRunner.Add(this);
		}

		public Tweener SetEase(Ease ease)
		{
			this.ease = ease;
			return this;
		}

		public Tweener OnComplete(TweenCallback action)
		{
			onComplete = action;
			return this;
		}

		// False once it has ended.
		internal bool Step(float deltaTime)
		{
			elapsed = Math.Min(elapsed + deltaTime, duration);
			var back = elapsed / duration - 1;
			setter(ease == Ease.OutBack ? 1 + 2.70158f * back * back * back + 1.70158f * back * back : 1 - back * back);

			if (elapsed < duration)
			{
				return true;
			}

			onComplete?.Invoke();
			return false;
		}
	}

	/// <summary>
	/// Advances every tween once a frame; it lives outside every scene.
	/// </summary>
	public class TweenRunner : MonoBehaviour
	{
		private static TweenRunner runner;
		private readonly List<Tweener> tweens = new List<Tweener>();

		internal static void Add(Tweener tween)
		{
			if (runner == null || runner.gameObject.destroyed)
			{
				runner = new GameObject("DOTween").AddComponent<TweenRunner>();
			}

			runner.tweens.Add(tween);
		}

		private void Update()
		{
			foreach (var tween in tweens.ToList())
			{
				if (!tween.Step(Time.deltaTime))
				{
					tweens.Remove(tween);
				}
			}
		}
	}
}
