// The taxi game's main menu (level 0): analytics, the menu music, the NGUI panels that mainmenuui opens and closes, and the garage.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The main menu scene: what mainmenuui, slidingcars, garagecash and movecredits look up, panels other than the main one inactive.</summary>
		static void MainMenu()
		{
			// The analytics object is created first, before any UI.
			Obj("GoogleAnalytics").AddComponent<GoogleAnalytics>();

			GameObject sound = Obj("Sound");
			// The menu music source is a named placeholder clip; loop makes it repeat while the
			// menu stays loaded.
			AudioSource music = sound.AddComponent<AudioSource>();
			music.clip = new AudioClip { name = "menu music" };
			music.loop = true;
			sound.AddComponent<mainmenusound>();

			GameObject root = Obj("UI Root");
			mainmenuui ui = root.AddComponent<mainmenuui>();

			// Only the main menu panel is built active; every other panel passes false, so the
			// scene opens on the main menu alone.
			ui.mainmenu = Panel("mainmenu", root, true);
			ui.credits_button = Button("credits button", ui.mainmenu);
			ui.facebook_button = Button("facebook button", ui.mainmenu);
			ui.settings_button = Button("settings button", ui.mainmenu);
			ui.awards_button = Button("awards button", ui.mainmenu);
			ui.play_button = Button("play button", ui.mainmenu);

			// The credits text scrolls with its scroll bar.
			ui.credits = Panel("credits", root, false);
			UIScrollBar scroll = Obj("scroll bar", ui.credits).AddComponent<UIScrollBar>();
			// movecredits is handed the scroll bar that sits beside the credits text under the
			// same panel.
			Label("credits text", ui.credits, "Credits").gameObject.AddComponent<movecredits>().creditsscroll = scroll;
			Button("close", ui.credits);

			ui.settings = Panel("settings", root, false);
			// These settings buttons are created under the panel but not stored on ui.
			foreach (string name in new[] { "music", "sfx", "arrows", "accelerometer", "close" }) Button(name, ui.settings);
			ui.awards = Panel("awards", root, false);
			Button("close", ui.awards);
			ui.getcash = Panel("getcash", root, false);
			Button("close", ui.getcash);
			ui.quit = Panel("quit", root, false);
			Button("yes", ui.quit);
			Button("no", ui.quit);

			ui.garage = Panel("garage", root, false);
			// Garage builds the car row and its controls; the following lines copy its references
			// onto ui, so both components point at the same objects.
			slidingcars sliding = Garage(ui.garage);
			ui.cars = sliding.cars;
			ui.back_button = sliding.back_button;
			ui.next_button = sliding.next_button;
			ui.car_lock_button = sliding.lock_button;

			ui.levelselection = Panel("levelselection", root, false);
			ui.level_back_button = Button("back", ui.levelselection);
			ui.play1_button = Button("play1", ui.levelselection);
			ui.play2_button = Button("play2", ui.levelselection);
			ui.play3_button = Button("play3", ui.levelselection);
			ui.lock_button = Button("lock", ui.levelselection);

			// A loading screen a level, each with its percentage label.
			ui.level1load = Panel("level1 loading", root, false);
			ui.level2load = Panel("level2 loading", root, false);
			ui.level3load = Panel("level3 loading", root, false);
			// The labels follow the order of the array, so percentage[0] belongs to level 1
			// loading and percentage[2] to level 3; each starts at "0%".
			ui.percentage = new[] { ui.level1load, ui.level2load, ui.level3load }
				.Select(load => Label("percentage", load, "0%").gameObject).ToArray();
		}

		/// <summary>The garage under its panel, for the main menu and the levels: what slidingcars and garagecash look up. Its camera looks down +z at the car row 3000 ahead, cars 4000 apart, the selected one in front.</summary>
		public static slidingcars Garage(GameObject garage)
		{
			GameObject cam = Obj("car selection camera", garage);
			// The row is 3000 deep along the view, inside the far plane of 10000.
			cam.AddComponent<Camera>().farClipPlane = 10000;
			slidingcars sliding = cam.AddComponent<slidingcars>();
			GameObject cars = sliding.cars = Obj("cars", garage);
			cars.transform.localPosition = new Vector3(0, 0, 3000);
			sliding.carmodels = new List<GameObject>();
			for (int i = 1; i <= 6; i++)
			{
				GameObject car = Obj("taxi" + i, cars, "carselect");
				// Cars sit 4000 apart along x, so taxi1 is at 0 and taxi6 at 4000 * 5 = 20000.
				car.transform.localPosition = new Vector3(4000 * (i - 1), 0, 0);
				// A box 3000 wide on a 4000 spacing leaves a 1000 gap between neighbouring cars.
				Box(car, new Vector3(3000, 1500, 1000));
				sliding.carmodels.Add(car);
			}
			Obj("popup bg", garage).AddComponent<UISprite>().rightAnchor.absolute = 300;
			Label("car name label", garage, "");
			sliding.tabs = Obj("tabs", garage);
			// There are six tabs, one for each taxi, and each has a child sprite named selected.
			for (int i = 1; i <= 6; i++) Obj("selected", Obj("tab" + i, sliding.tabs)).AddComponent<UISprite>();
			sliding.lockicon = Obj("lock icon", garage);
			sliding.lockicon.AddComponent<UISprite>();
			// The cost label is a child of the lock icon, so deactivating the icon hides the cost
			// too.
			sliding.cost = Label("cost", sliding.lockicon, "").gameObject;
			string[] stats = { "top speed", "acceleration", "handling", "tank capacity" };
			GameObject[] bars = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject row = Obj(stats[i], garage);
				// The rows step down 40 each: top speed at 0, acceleration at -40, handling at
				// -80, tank capacity at -120.
				row.transform.localPosition = new Vector3(0, -40 * i, 0);
				bars[i] = Obj("bar", row);
				bars[i].AddComponent<UISprite>();
			}
			// The order of stats fixes which bar each field gets.
			sliding.topspeed = bars[0];
			sliding.acceleration = bars[1];
			sliding.handling = bars[2];
			sliding.tankcapacity = bars[3];
			// The cash label is made a child of the garagecash object.
			Label("cash", Obj("garagecash", garage).AddComponent<garagecash>().gameObject, "");
			sliding.back_button = Button("back", garage);
			sliding.next_button = Button("next", garage);
			sliding.lock_button = Button("unlock", garage);
			Button("facebook", garage);
			// The buy, can't-buy, finger and arrow panels all start hidden.
			sliding.buy_screen = Panel("buy popup", garage, false);
			Button("yes", sliding.buy_screen);
			Button("no", sliding.buy_screen);
			sliding.cantbuy_screen = Panel("cant buy popup", garage, false);
			Button("ok", sliding.cantbuy_screen);
			sliding.finger = Panel("finger", garage, false);
			sliding.arrow = Panel("arrow", garage, false);
			// The caller reads the buttons and the car row from this component.
			return sliding;
		}
	}
}
