/*
 * Runs the challenges menu. Start fills each challenge's progress label from AppController. Each
 * Play button restarts a challenge at level 1 if every level is done, passes the challenge class
 * and level to GameController, and then swaps this scene for the Game scene behind a fade. Home
 * fades back to the main menu and keeps input disabled until the fade finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Five;
using Firebase.Messaging;
using Albeza;

namespace Water
{
	public class ChallengesController : MonoBehaviour
	{
		public TextMeshProUGUI dontDropText;
		public Image dontDropCompleted;
		public TextMeshProUGUI flipText;
		public TextMeshProUGUI turnOnText;
		
		private void Start()
		{
			PanelFade.Hide();
			
			// GetLevelCurrent is the next level to play, so subtracting 1 gives the number of
			// levels cleared; with current 4 of 10 the label reads "3/10".
			dontDropText.text = (Singleton<AppController>.Instance.GetLevelCurrent("dont_drop") - 1) + "/" + Singleton<AppController>.Instance.GetLevelCount("dont_drop");
			dontDropCompleted.gameObject.SetActive(Singleton<AppController>.Instance.IsChallengeCompleted("dont_drop"));
			
			// The flip challenge shows the stars stored for its level 1 instead of a cleared/total
			// count.
			flipText.text = Singleton<AppController>.Instance.GetLevelStars("flip", 1L).ToString();
			
			turnOnText.text = (Singleton<AppController>.Instance.GetLevelCurrent("turn_on") - 1) + "/" + Singleton<AppController>.Instance.GetLevelCount("turn_on");
		}
		
		public void PlayDontDropMe()
		{
			InitLevel("dont_drop");
			LoadGame();
		}

		public void PlayFlippyGlass() 
		{
			InitLevel("flip");
			LoadGame();
		}

		public void PlayTurnMeOn()
		{
			InitLevel("turn_on");
			LoadGame();
		}

		private void InitLevel(string levelClass)
		{
			// A current level above the count means every level is finished, so the challenge
			// restarts at level 1 before GameController is told which level to load.
			if (Singleton<AppController>.Instance.GetLevelCurrent(levelClass) > Singleton<AppController>.Instance.GetLevelCount(levelClass))
			{
				Singleton<AppController>.Instance.ChooseLevel(levelClass, 1L);
			}

			GameController.SetGameInfo(levelClass, Singleton<AppController>.Instance.GetLevelCurrent(levelClass));
		}
		
		public void LoadGame()
		{
			// The scene swap runs only in the fade's callback, once the screen is covered.
			PanelFade.Show(() => 
			{
				SceneManager.UnloadSceneAsync("Challenges");
				SceneManager.LoadScene("Game", LoadSceneMode.Additive);
			});
		}

		public void Home()
		{
			// Input stays off while the fade plays and is turned back on in its callback.
			Singleton<AlbezaController>.Instance.DisableInput();
			
			PanelFade.Show(() => 
			{
				Singleton<AlbezaController>.Instance.EnableInput();
				SceneManager.UnloadSceneAsync("Challenges");
				MainController.Instance.Start();
			});
		}
	}
}
