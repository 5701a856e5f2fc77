/*
 * These tests drive the game's Challenges, star popup and Cosmetic screens through the Program
 * host. Each test sets values in SecurePrefs or Cosmetics, then calls Program.Step to load a scene
 * or tap a button by name. Program.Frames advances the host by a span of time. The test then
 * checks controller fields, saved prefs, the loaded scene list or the text from Program.Screen.
 * The constructor runs before every test, so each test boots with prefs.txt removed.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Albeza;
using Example;
using Five;
using UnityEngine.SceneManagement;
using Water;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The three screens' jobs, loaded and tapped through the host as the command line does. One
	/// class, so the tests never share the engine at the same time.
	/// </summary>
	public class ScreenTests
	{
		public ScreenTests()
		{
			// prefs.txt is removed before Boot, and one frame then runs, so each test starts from
			// the same freshly booted host.
			File.Delete("prefs.txt");
			Program.Boot();
			Program.Frames(1);
		}

		private static long Saved(string key)
		{
			// Reads back a value that a screen stored, so tests can check what was persisted.
			return SecurePrefs.GetLong(key);
		}

		// The popup as the game screen opens it, with its callback.
		private static void OpenPopup(Action<bool> callback)
		{
			Program.Step("CompleteStars");
			// One frame runs between loading the popup and SetCallback, so the callback is set on
			// the loaded popup's Instance.
			Program.Frames(1);
			CompleteStarsController.Instance.SetCallback(callback);
		}

		[Fact]
		public void Steps_load_scenes_and_tap_only_buttons_on_screen()
		{
			// Step returns false for a name that matches nothing. It also returns false for a
			// button whose screen isn't loaded. After Challenges loads and a frame runs, the same
			// Home tap succeeds.
			Assert.False(Program.Step("NoSuch.Button"));
			Assert.False(Program.Step("ChallengesController.Home"));
			Assert.True(Program.Step("Challenges"));
			Program.Frames(1);
			// Screen() lists fields as name=on "text".
			Assert.Contains("dontDropText=on \"0/20\"", Program.Screen());
			Assert.True(Program.Step("ChallengesController.Home"));
		}

		[Fact]
		public void Challenges_shows_each_modes_progress()
		{
			// Current dont_drop level 4 shows "3/20", the cleared count being one less. Flip shows
			// its star total, 2 + 3 = 5. Turn_on has nothing saved and shows "0/20". The completed
			// badge stays hidden at 4.
			SecurePrefs.SetLong("level_current_dont_drop", 4);
			SecurePrefs.SetLong("level_stars_flip_1", 2);
			SecurePrefs.SetLong("level_stars_flip_20", 3);
			Program.Step("Challenges");
			Program.Frames(1);
			var menu = (ChallengesController)Program.Find("ChallengesController");
			Assert.Equal(new[] { "3/20", "5", "0/20" }, new[] { menu.dontDropText.text, menu.flipText.text, menu.turnOnText.text });
			Assert.False(menu.dontDropCompleted.gameObject.activeSelf);

			// Current level 21 is past all 20, so after a fresh Boot and reload the completed
			// badge shows.
			SecurePrefs.SetLong("level_current_dont_drop", 21);
			Program.Boot();
			Program.Step("Challenges");
			Program.Frames(1);
			Assert.True(((ChallengesController)Program.Find("ChallengesController")).dontDropCompleted.gameObject.activeSelf);
		}

		[Theory]
		[InlineData("PlayDontDropMe", "dont_drop", 21, 1)]
		[InlineData("PlayFlippyGlass", "flip", 3, 3)]
		[InlineData("PlayTurnMeOn", "turn_on", 20, 20)]
		public void Playing_a_mode_loads_its_level_and_restarts_a_cleared_one(string button, string mode, long saved, long played)
		{
			// dont_drop saved at 21 has cleared all 20, so it plays level 1 and saves 1 back. Flip
			// at 3 and turn_on at 20 play and keep their saved levels.
			SecurePrefs.SetLong("level_current_" + mode, saved);
			Program.Step("Challenges");
			Program.Frames(1);
			Program.Step("ChallengesController." + button);
			Program.Frames(1);
			// Game loads beside Main rather than replacing it, and the fade has returned to 0.
			Assert.Equal(new[] { "Main", "Game" }, SceneManager.loadedScenes);
			Assert.Equal((mode, played), (GameController.levelClass, GameController.level));
			Assert.Equal(played, Saved("level_current_" + mode));
			Assert.Equal(0, PanelFade.Instance.canvasGroup.alpha);
		}

		[Fact]
		public void Home_keeps_input_off_until_the_fade_covers_then_restarts_main()
		{
			// Equipping glass-tall before leaving checks that Main shows the current glass once it
			// reloads.
			Cosmetics.UnlockItem(Cosmetics.Type.Glass, "glass-tall");
			Cosmetics.UseItem(Cosmetics.Type.Glass, "glass-tall");
			Program.Step("Challenges");
			Program.Frames(1);
			Program.Step("ChallengesController.Home");
			// Partway through the fade, input is off and Challenges is still loaded. Input returns
			// only after the switch to Main alone.
			Program.Frames(0.1f);
			Assert.False(Singleton<AlbezaController>.Instance.inputEnabled);
			Assert.Contains("Challenges", SceneManager.loadedScenes);

			Program.Frames(1);
			Assert.True(Singleton<AlbezaController>.Instance.inputEnabled);
			Assert.Equal(new[] { "Main" }, SceneManager.loadedScenes);
			Assert.Equal("glass-tall", MainController.Instance.glass.sprite.name);
			Assert.Equal(0, PanelFade.Instance.canvasGroup.alpha);
		}

		[Fact]
		public void CompleteStars_pops_in_one_element_after_another()
		{
			Program.Step("CompleteStars");
			// At 0.3, the first star is already scaling up while the skip button is still at 0.
			Program.Frames(0.3f);
			var popup = CompleteStarsController.Instance;
			Assert.True(popup.star1.localScale.x > 0);
			Assert.Equal(0, popup.buttonSkip.transform.localScale.x);

			Program.Frames(1);
			// After another 1, all six elements sit at scale 1 to 3 decimals. The canvas is opaque
			// and the icon tracker has counted once.
			Assert.All(new UnityEngine.Component[] { popup.star1, popup.star2, popup.star3, popup.titleText, popup.buttonWatchVideo, popup.buttonSkip }, c => Assert.Equal(1, c.transform.localScale.x, 3));
			Assert.Equal(1, popup.canvasGroup.alpha);
			Assert.Equal(1, Saved("tracker_collect_star_icon"));
		}

		[Fact]
		public void CompleteStars_skip_tells_false_and_closes_with_or_without_a_callback()
		{
			// A null value tells "never called" apart from a false call.
			bool? told = null;
			OpenPopup(watched => told = watched);
			Program.Step("CompleteStarsController.Back");
			Assert.False(told);
			Assert.Equal(new[] { "Main" }, SceneManager.loadedScenes);

			// With no callback, Back still closes to Main.
			OpenPopup(null);
			Program.Step("CompleteStarsController.Back");
			Assert.Equal(new[] { "Main" }, SceneManager.loadedScenes);
		}

		[Fact]
		public void CompleteStars_watching_the_video_tells_true_and_closes()
		{
			bool? told = null;
			OpenPopup(watched => told = watched);
			Program.Step("CompleteStarsController.WatchVideo");
			Assert.True(told);
			// Watching counts both the push and the watch tracker once.
			Assert.Equal(new long[] { 1, 1 }, new[] { Saved("tracker_collect_star_push"), Saved("tracker_collect_star_watch") });
			Assert.Equal(new[] { "Main" }, SceneManager.loadedScenes);
		}

		[Fact]
		public void Cosmetic_lists_every_item_once_with_price_art_and_state()
		{
			Program.Step("Cosmetic");
			Program.Frames(1);
			var screen = Program.Screen();

			foreach (var item in Cosmetics.allWaters.Concat<CosmeticItem>(Cosmetics.allGlasses).Concat(Cosmetics.allPencils))
			{
				// Water has no sprite, so its color is the art. Glass shows its resource name and
				// color, and pencil only its resource name.
				var art = item switch
				{
					CosmeticWater water => "no sprite " + water.color,
					CosmeticGlass glass => glass.resourcesName + " " + glass.color,
					_ => ((CosmeticPencil)item).resourcesName,
				};
				// Items priced 0 are expected unlocked and equipped, and priced items locked and
				// not equipped.
				var free = item.price == 0;
				// Exactly one match proves each item is listed once. The literal parts are
				// escaped, and \w+ accepts whichever field carries the art.
				Assert.Single(Regex.Matches(screen, Regex.Escape($"id={item.id}, textPrice=on \"{item.price}\", ") + @"\w+=on " + Regex.Escape(art)
					+ $".*panelLocked={(free ? "off" : "on")}, panelEquipped={(free ? "on" : "off")}"));
			}
		}

		[Fact]
		public void Cosmetic_tap_buys_when_affordable_equips_when_owned_else_opens_the_shop()
		{
			// With 250 coins, glass-tall leaves 50, so it costs 200. cells follows allGlasses
			// order, here classic, tall, round.
			AppController.Instance.AddCoins(250, "level");
			Program.Step("Cosmetic");
			Program.Frames(1);
			var cells = Cosmetics.allGlasses.Select(g => (CosmeticGlassItem)Program.Find("CosmeticGlassItem", g.id)).ToArray();

			Program.Step("CosmeticGlassItem.OnClick:glass-tall");
			Assert.Equal(50, AppController.Instance.Coins);
			Assert.True(cells[1].panelEquipped.activeSelf);
			Assert.True(cells[0].panelUnlocked.activeSelf);
			Assert.Equal("glass-tall", MainController.Instance.glass.sprite.name);

			// At 50 coins glass-round is unaffordable, so coins stay put and the Shop scene opens.
			Program.Step("CosmeticGlassItem.OnClick:glass-round");
			Assert.Equal(50, AppController.Instance.Coins);
			Assert.True(cells[2].panelLocked.activeSelf);
			Assert.Contains("Shop", SceneManager.loadedScenes);

			// Classic is already owned, so tapping it only equips it and charges nothing.
			Program.Step("CosmeticGlassItem.OnClick:glass-classic");
			Assert.Equal(50, AppController.Instance.Coins);
			Assert.True(cells[0].panelEquipped.activeSelf);
			Assert.True(cells[1].panelUnlocked.activeSelf);
		}

		[Fact]
		public void Cosmetic_timed_unlock_counts_down_then_locks_and_falls_back_to_the_first()
		{
			// The cells read the wall clock, so this one runs in real time.
			SecurePrefs.SetLong("cosmetic_limited_pencil_pencil-crayon", DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 2);
			Cosmetics.UseItem(Cosmetics.Type.Pencil, "pencil-crayon");
			Program.Step("Cosmetic");
			Program.Frames(0.1f);
			var crayon = (CosmeticPencilItem)Program.Find("CosmeticPencilItem", "pencil-crayon");
			Assert.True(crayon.panelEquipped.activeSelf);
			Assert.True(crayon.panelTimer.activeSelf);
			Assert.Matches("^00:00:0[12]$", crayon.panelTimerText.text);

			// After 3 real seconds the unlock has expired. Crayon locks, and graphite, the first
			// pencil, becomes equipped both here and on Main.
			Program.Frames(3, true);
			Assert.False(crayon.panelTimer.activeSelf);
			Assert.True(crayon.panelLocked.activeSelf);
			Assert.True(((CosmeticPencilItem)Program.Find("CosmeticPencilItem", "pencil-graphite")).panelEquipped.activeSelf);
			Assert.Equal("pencil-graphite", MainController.Instance.pencil.sprite.name);
		}

		[Fact]
		public void Cosmetic_back_fades_closes_and_updates_main()
		{
			Program.Step("Cosmetic");
			Program.Frames(1);
			// The water changes while Cosmetic is open, so Main has to pick it up when it reloads
			// after Back.
			Cosmetics.UnlockItem(Cosmetics.Type.Water, "water-green");
			Cosmetics.UseItem(Cosmetics.Type.Water, "water-green");
			Program.Step("CosmeticController.Back");
			Program.Frames(0.1f);
			// Mid-fade, the panel is partly covering and Cosmetic is still loaded. After 1 more,
			// only Main remains and the fade has cleared.
			Assert.True(PanelFade.Instance.canvasGroup.alpha > 0);
			Assert.Contains("Cosmetic", SceneManager.loadedScenes);

			Program.Frames(1);
			Assert.Equal(new[] { "Main" }, SceneManager.loadedScenes);
			Assert.Equal(0, PanelFade.Instance.canvasGroup.alpha);
			Assert.Equal(Cosmetics.GetWater("water-green").color, MainController.Instance.water.color);
		}
	}
}
