// The small components, part two: effects and helpers, and the inventory example.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ComponentsEffectsTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so Play.Start runs before every test here.
		/// </summary>
		public ComponentsEffectsTests()
		{
			Play.Start();
		}

		// -- helpers --

		static Mesh Quad()
		{
			// A unit quad in the XZ plane with corners at x 0..1 and z 0..1, wound as two
			// triangles; the combine test reads these corner offsets back as 2,3 and 5,6.
			return new Mesh { vertices = new[] { Vector3.zero, Vector3.right, Vector3.forward, new Vector3(1, 0, 1) }, triangles = new[] { 0, 2, 1, 2, 3, 1 } };
		}

		/// <summary>
		/// A child with a quad mesh and a shared material, placed at a world position so the
		/// combiner must convert it into the parent's space.
		/// </summary>
		static GameObject Part(string name, GameObject parent, Vector3 position, Material material)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			go.transform.position = position;
			go.AddComponent<MeshFilter>().mesh = Quad();
			go.AddComponent<MeshRenderer>().sharedMaterial = material;
			return go;
		}

		/// <summary>
		/// A bare child with no renderer, used as an edge or anchor marker or as a renderer holder.
		/// </summary>
		static GameObject Child(string name, GameObject parent, Vector3 position)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			go.transform.position = position;
			return go;
		}

		/// <summary>
		/// Skidmarks keeps its generated geometry on the MeshFilter of its own object, so the tests
		/// read it from there.
		/// </summary>
		static Mesh SkidMesh(Skidmarks marks) { return marks.GetComponent<MeshFilter>().mesh; }

		/// <summary>The item an earlier click left on the cursor (it outlives a scene) is put down in a bag of its own, as a player would first do.</summary>
		static void PutDownTheCarriedItem()
		{
			// A fresh storage with no items gives the click an empty place to drop whatever is on
			// the cursor. Afterwards no item is held, so later clicks in the test start
			// empty-handed.
			UIStorageSlot drop = new GameObject("drop").AddComponent<UIStorageSlot>();
			drop.storage = drop.gameObject.AddComponent<UIItemStorage>();
			drop.gameObject.SendMessage("OnClick");
		}

		// -- 5. effects --

		[Fact]
		public void EffectsRunInTheToolsScene()
		{
			// The command script chains three skid sections by passing the previous return value
			// (-1, then 0, then 1) as the last argument, sets a terrain bias and slider move, and
			// pushes the jumper, then runs 50 frames in all.
			Play.Start("tools");
			Play.Do("call Skidmarks Skidmarks AddSkidMark 0,0,0 0,1,0 1 0.5 -1\ncall Skidmarks Skidmarks AddSkidMark 0,0,1 0,1,0 1 0.5 0\n"
				+ "call Skidmarks Skidmarks AddSkidMark 0,0,2 0,1,0 1 0.5 1\nframes 1\n"
				+ "set Terrain MipMapBiasUpdater _bias -0.5\ncall Slider SliderBar move RIGHT 60\nset Jumper Rigidbody velocity 0,0,5\nframes 49");

			// Three chained sections make two quads of four vertices each.
			Assert.Equal(8, SkidMesh(Engine.Find("Skidmarks").GetComponent<Skidmarks>()).vertices.Length);
			GameObject parts = Engine.Find("Parts");
			// The Parts object carries the combined mesh of its children, and the original part's
			// renderer is turned off.
			Assert.Equal(8, parts.GetComponent<MeshFilter>().mesh.vertices.Length);
			Assert.Equal("asphalt", parts.renderer.material.name);
			Assert.False(Engine.Find("Parts/Part0").renderer.enabled);
			Assert.Equal(-0.5f, Engine.Find("Terrain/Ground").renderer.material.mainTexture.mipMapBias);
			Assert.Equal("mipmap", Engine.Find("Terrain").tag);
			Assert.Equal(30, Engine.Find("Samoflange").transform.eulerAngles.y, 2);
			// After the slider's move to the right, the content eases toward x 10 without reaching
			// it.
			Assert.InRange(Engine.Find("Content").transform.position.x, 9.9f, 10);
			Assert.Equal(7.44, Vector3.Angle(Engine.Find("Tilted").transform.up, Vector3.up), 2);   // from 30 in 50 frames
			Assert.True(Engine.Find("Jumper").GetComponent<Animator>().GetBool("JumpDown"));
			Assert.Equal(1, Engine.Find("Heading").GetComponent<LeftRightTest>().dirNum);
			Assert.Contains("8", Engine.Log);   // a whole line: printlevel's, the Printer's layer
			Assert.False(Engine.Find("EditorOnly").GetComponent<GameObjectEditor>().enabled);
			// A direct moveTo of 30 then 30 frames brings the content between 29 and 30, so it is
			// eased rather than snapped.
			Engine.Find("Slider").GetComponent<SliderBar>().moveTo(new Vector2(30, 0));
			Play.Do("frames 30");
			Assert.InRange(Engine.Find("Content").transform.position.x, 29, 30);
			Assert.False(Engine.Find("Jumper").GetComponent<Animator>().GetBool("JumpDown"));
			Assert.Empty(Engine.Errors);
		}

		/// <summary>
		/// Two separate trails are started with -1 and then chained through the returned index.
		/// Three sections make two quads, two sections make one, so 3 quads give 12 vertices and 18
		/// triangle indices (6 per quad).
		/// </summary>
		[Fact]
		public void SkidTrailsMakeOneQuadPerConnectedSection()
		{
			Skidmarks marks = new GameObject("skids").AddComponent<Skidmarks>();
			int a = marks.AddSkidMark(new Vector3(0, 0, 0), Vector3.up, 1, 0.5f, -1);
			a = marks.AddSkidMark(new Vector3(0, 0, 1), Vector3.up, 1, 0.5f, a);
			marks.AddSkidMark(new Vector3(0, 0, 2), Vector3.up, 1, 0.5f, a);
			int b = marks.AddSkidMark(new Vector3(5, 0, 0), Vector3.up, 1, 0.5f, -1);   // a second wheel's trail
			marks.AddSkidMark(new Vector3(5, 0, 1), Vector3.up, 1, 0.5f, b);
			Engine.Step(1);

			Mesh mesh = SkidMesh(marks);
			Assert.Equal(12, mesh.vertices.Length);
			Assert.Equal(18, mesh.triangles.Length);
			// The second quad of the first trail: from the section at z 1 to the one at z 2, half the
			// width to each side, just above the ground.
			Assert.Equal(new[] { new Vector3(-0.25f, 0.02f, 1), new Vector3(0.25f, 0.02f, 1), new Vector3(-0.25f, 0.02f, 2), new Vector3(0.25f, 0.02f, 2) },
				mesh.vertices.Skip(4).Take(4));
		}

		/// <summary>
		/// The second call's return shows whether a section was added. With -0.1 it returns -1 and
		/// the mesh has no colours. With 2 it returns 1 and all four vertex alphas are 1.
		/// </summary>
		[Theory]
		[InlineData(-0.1f, -1, 0)]   // below zero: nothing is added
		[InlineData(2, 1, 1)]        // above one: as one
		public void SkidMarkIntensityIsKeptWithinZeroAndOne(float intensity, int second, float alpha)
		{
			Skidmarks marks = new GameObject("skids").AddComponent<Skidmarks>();
			int first = marks.AddSkidMark(Vector3.zero, Vector3.up, intensity, 0.5f, -1);
			Assert.Equal(second, marks.AddSkidMark(Vector3.forward, Vector3.up, intensity, 0.5f, first));
			Engine.Step(1);
			Assert.Equal(alpha == 0 ? new float[0] : new[] { alpha, alpha, alpha, alpha }, SkidMesh(marks).colors.Select(c => c.a));
		}

		/// <summary>
		/// maxMarks must be set inside Engine.Build, before the component starts, so the pool is
		/// sized to 4.
		/// </summary>
		[Fact]
		public void SkidPoolKeepsTheNewestSectionsFadingTheOldest()
		{
			Skidmarks marks = null;
			Engine.Build(() =>
			{
				marks = new GameObject("skids").AddComponent<Skidmarks>();
				marks.maxMarks = 4;
			});
			int last = -1;
			// Each new section links to the one before it through the returned index, so older
			// places are reused once all four are taken.
			for (int i = 0; i < 6; i++) last = marks.AddSkidMark(new Vector3(0, 0, i), Vector3.up, 1, 0.5f, last);
			Engine.Step(1);
			// Six sections in four places: the quads from section 3 to 4 and from 4 to 5, half and fully seen.
			Mesh mesh = SkidMesh(marks);
			// Vertex pairs 0/1, 2/3, 4/5 and 6/7 are the corner rows of the two remaining quads,
			// so every second vertex gives each row's z.
			Assert.Equal(new[] { 3f, 4, 4, 5 }, new[] { 0, 2, 4, 6 }.Select(i => mesh.vertices[i].z));
			Assert.Equal(new[] { 0.5f, 1 }, new[] { 2, 6 }.Select(i => mesh.colors[i].a));
		}

		[Fact]
		public void ChildrenCombineIntoOneMeshPerMaterial()
		{
			// The parent sits at x 10. Part a at x 12 yields local x 2..3, and part b at z 5
			// yields 5..6. The hidden road part at x 20 must not add vertices.
			Material road = new Material("road"), grass = new Material("grass");
			GameObject parent = new GameObject("parent");
			parent.transform.position = new Vector3(10, 0, 0);
			Part("a", parent, new Vector3(12, 0, 0), road);
			Part("b", parent, new Vector3(10, 0, 5), grass);
			GameObject hidden = Part("hidden", parent, new Vector3(20, 0, 0), road);
			hidden.renderer.enabled = false;
			parent.AddComponent<CombineChildren>();
			Engine.Step(1);

			// The combiner puts nothing on the parent itself. Each material gets its own child
			// named "Combined mesh", which is why the results are keyed by material name.
			Assert.Null(parent.GetComponent<MeshFilter>());
			Dictionary<string, Mesh> combined = parent.GetComponentsInChildren<MeshFilter>().Where(f => f.name == "Combined mesh")
				.ToDictionary(f => f.renderer.sharedMaterial.name, f => f.mesh);
			Assert.Equal(new[] { 2f, 3, 2, 3 }, combined["road"].vertices.Select(v => v.x));   // in the parent's space, without the hidden part
			Assert.Equal(new[] { 5f, 5, 6, 6 }, combined["grass"].vertices.Select(v => v.z));
			// Parts that went into a combined mesh are hidden so they are not drawn twice.
			Assert.False(parent.transform.Find("a").renderer.enabled);
			Assert.False(hidden.renderer.enabled);
		}

		[Fact]
		public void MipMapBiasOfTheFirstTextureReachesEveryChild()
		{
			GameObject terrain = new GameObject("terrain");
			// Only the first child's texture has a bias (0.3). The second must take it on the
			// first step.
			Texture2D first = new Texture2D(8, 8) { mipMapBias = 0.3f }, second = new Texture2D(8, 8);
			Child("a", terrain, Vector3.zero).AddComponent<MeshRenderer>().sharedMaterial = new Material { mainTexture = first };
			Child("b", terrain, Vector3.zero).AddComponent<MeshRenderer>().sharedMaterial = new Material { mainTexture = second };
			MipMapBiasUpdater updater = terrain.AddComponent<MipMapBiasUpdater>();
			Engine.Step(1);
			Assert.Equal(0.3f, second.mipMapBias);
			// Setting the updater's own bias afterwards overrides both textures, the first one
			// included.
			updater._bias = -1;
			Engine.Step(1);
			Assert.Equal(new[] { -1f, -1 }, new[] { first.mipMapBias, second.mipMapBias });
		}

		[Fact]
		public void IconsPulseInBrightnessAndScale()
		{
			GameObject glow = new GameObject("glow");
			glow.AddComponent<MeshRenderer>().sharedMaterial = new Material();
			// blinking_icon changes the renderer's material colour, and blinking_icon2 changes the
			// object's scale. The test samples each for 150 frames.
			blinking_icon blink = glow.AddComponent<blinking_icon>();
			GameObject grow = new GameObject("grow");
			grow.AddComponent<blinking_icon2>();
			List<float> brightness = new List<float>(), scale = new List<float>();
			for (int i = 0; i < 150; i++)
			{
				Engine.Step(1);
				brightness.Add(glow.renderer.material.color.r);
				scale.Add(grow.transform.localScale.x);
			}
			// Turned round once past either end: one frame's step beyond it at most.
			Assert.InRange(brightness.Min(), 0.23f, 0.25f);
			Assert.InRange(brightness.Max(), 0.48f, 0.5f);
			Assert.InRange(scale.Min(), 0.74f, 0.75f);
			Assert.InRange(scale.Max(), 1f, 1.01f);
			// Toggling enabled restarts the pulse, so one step later the colour is just below the
			// bright end instead of wherever the cycle was.
			blink.enabled = false;
			blink.enabled = true;
			Engine.Step(1);
			Assert.Equal(0.46f, glow.renderer.material.color.r, 4);   // back at the bright end, fading
		}

		[Fact]
		public void MapIconNearTheCarFacesItAndBobs()
		{
			GameObject near = null, far = null;
			Engine.Build(() =>
			{
				GameObject car = new GameObject("Car");
				car.transform.position = new Vector3(10, 0, 0);
				// The car's own rules are switched off. The icons only need its position at x 10.
				car.AddComponent<TrafficRules2>().enabled = false;
				(near = new GameObject("near")).transform.position = new Vector3(0, 50, 0);
				near.AddComponent<rotateicon>();
				(far = new GameObject("far")).transform.position = new Vector3(1000, 50, 0);
				far.AddComponent<rotateicon>();
			});
			List<float> heights = new List<float>();
			for (int i = 0; i < 100; i++)
			{
				Engine.Step(1);
				heights.Add(near.transform.position.y);
			}
			// Flat toward the map camera, its top toward the car.
			Assert.True(Vector3.Distance(Vector3.down, near.transform.forward) < 1e-3f);
			Assert.True(Vector3.Distance(Vector3.right, near.transform.up) < 1e-3f);
			// The heights bob about 2 around the start height of 50, with a small tolerance for
			// the sampled frames.
			Assert.InRange(heights.Min(), 47.79f, 48.01f);
			Assert.InRange(heights.Max(), 51.99f, 52.21f);
			Assert.Equal(new Vector3(1000, 50, 0), far.transform.position);
			Assert.Equal(Quaternion.identity, far.transform.rotation);
			Assert.Empty(Engine.Errors);
		}

		[Theory]
		[InlineData(SliderBar.direction.RIGHT, 600, 50)]    // pulled back once its left edge passes its anchor
		[InlineData(SliderBar.direction.LEFT, -600, -50)]   // and its right edge
		[InlineData(SliderBar.direction.STOP, 600, 0)]      // stopped: stays
		public void SliderBarEasesTowardItsTargetWithinItsEdges(SliderBar.direction direction, float velocity, float settled)
		{
			// The edges are children of the content at x -100 and 100, and the anchors are
			// children of the bar at x -50 and 50. Moving the content right takes its left edge
			// past the left anchor once content x exceeds 50, so it settles at 50. LEFT mirrors
			// this to -50.
			GameObject content = new GameObject("content");
			SliderBar bar = new GameObject("bar").AddComponent<SliderBar>();
			bar._container = content.transform;
			bar._left_edge = Child("left edge", content, new Vector3(-100, 0, 0)).transform;
			bar._right_edge = Child("right edge", content, new Vector3(100, 0, 0)).transform;
			bar._left_anchor = Child("left anchor", bar.gameObject, new Vector3(-50, 0, 0)).transform;
			bar._right_anchor = Child("right anchor", bar.gameObject, new Vector3(50, 0, 0)).transform;
			Engine.Step(1);
			bar.move(direction, velocity);
			Engine.Step(1);
			// With 600 and RIGHT, the first step moves 600 / 6 / 10 = 10. STOP casts to 0, so the
			// content does not move.
			Assert.Equal(velocity / 6 / 10 * Math.Abs((int)direction), content.transform.position.x, 3);   // a tenth of the way
			Engine.Step(200);
			Assert.Equal(settled, content.transform.position.x, 1);
		}

		[Theory]
		[InlineData(30, -1)]
		[InlineData(0, 0)]
		public void StabilizerTurnsTheBodyUpright(float tilt, int turn)
		{
			GameObject body = new GameObject("body");
			// The body is rolled about z by the tilt. A 30 degree roll must be met by a negative z
			// spin and at least half a degree of recovery within 10 steps, while an upright body
			// must not spin at all.
			body.transform.eulerAngles = new Vector3(0, 0, tilt);
			body.AddComponent<Rigidbody>();
			body.AddComponent<TorqueStabilizer>();
			Engine.Step(10);
			// Rounding to 4 places keeps tiny solver noise from counting as a turn in the upright
			// case.
			Assert.Equal(turn, Math.Sign(Math.Round(body.rigidbody.angularVelocity.z, 4)));
			Assert.InRange(Vector3.Angle(body.transform.up, Vector3.up), 0, Math.Max(Math.Abs(tilt) - 0.5f, 0));
		}

		[Fact]
		public void GizmoPassPaintsAndDraws()
		{
			Play.Start("tools");
			// The gizmo pass returns its drawing calls as text: spheres and a line for one pair of
			// points, then icons and connecting lines for three points 5 apart.
			string drawn = Play.Do("gizmos Flythrough/Waypoint1");
			Assert.Equal("paint", Engine.Find("Painted").renderer.sharedMaterial.name);
			Assert.Equal("sphere (2.0, 0.0, 0.0) 0.2\nsphere (2.0, 0.0, 3.0) 0.2\nline (2.0, 0.0, 0.0) (2.0, 0.0, 3.0)\n"
				+ "icon (0.0, 10.0, 0.0) s.tif\nicon (0.0, 10.0, 5.0) s.tif\nicon (0.0, 10.0, 10.0) s.tif\n"
				+ "line (0.0, 10.0, 0.0) (0.0, 10.0, 5.0)\nline (0.0, 10.0, 5.0) (0.0, 10.0, 10.0)\n", drawn);
			// Swapping the component's material afterwards has no effect, because a renderer that
			// already has a material keeps it.
			Engine.Find("Painted").GetComponent<applyMaterial>().mat = new Material("other");   // a renderer with a material keeps it
			Play.Do("gizmos");
			Assert.Equal("paint", Engine.Find("Painted").renderer.sharedMaterial.name);
		}

		[Fact]
		public void LaneDirectionRunsFromStartToEnd()
		{
			Play.Start("tools");
			Play.Do("frames 1");
			// The lane's direction vector is its end minus its start.
			Assert.Equal(new Vector3(10, 0, 0), Engine.Find("Lane").GetComponent<LaneData>().direction_vector);
			Assert.Contains("angle:90", Engine.Log);
		}

		[Theory]
		[InlineData(5, 5, 1, 1)]     // ahead on the right
		[InlineData(-5, 5, -1, 1)]   // ahead on the left
		[InlineData(0, -5, 0, -1)]   // straight behind
		[InlineData(5, 0, 1, 0)]     // square to the right
		public void SideAndDirectionOfATarget(float x, float z, int side, int ahead)
		{
			GameObject target = new GameObject("target");
			target.transform.position = new Vector3(x, 0, z);
			// The tester faces world forward from the origin. dirNum and Utils.angleDir give 1 for
			// right, -1 for left and 0 for straight ahead or behind, and Utils.direction gives 1
			// ahead, -1 behind and 0 when square.
			LeftRightTest test = new GameObject("test").AddComponent<LeftRightTest>();
			test.target = target.transform;
			Engine.Step(1);
			Assert.Equal(side, test.dirNum);
			Assert.Equal(side, Utils.angleDir(Vector3.forward, target.transform.position, Vector3.up));
			Assert.Equal(ahead, Utils.direction(target.transform.position, Vector3.forward));
		}

		// -- 6. inventory example --

		[Fact]
		public void InventoryExampleEquipsShowsAndSwapsItems()
		{
			Play.Start("tools");
			// An item may still be on the cursor from an earlier test, so it is dropped first to
			// make the character's slots the only state that counts.
			PutDownTheCarriedItem();
			Play.Do("frames 1");
			InvEquipment equipment = Engine.Find("Character").GetComponent<InvEquipment>();
			// The sword's level is random within its item's range, and the head item has the fixed
			// level 3.
			Assert.Equal("Sword", equipment.GetItem(InvBaseItem.Slot.Weapon).baseItem.name);
			Assert.InRange(equipment.GetItem(InvBaseItem.Slot.Weapon).itemLevel, 1, 5);
			Assert.Equal(3, equipment.GetItem(InvBaseItem.Slot.Head).itemLevel);
			Assert.Contains("Can't resolve the item ID of 99", Engine.Log);
			// EquipItems removes itself once it has equipped the character.
			Assert.Null(Engine.Find("Character").GetComponent<EquipItems>());
			Assert.Equal("WeaponSlot: Sword\nBagSlot: \n", Play.Do("frames 1\nlabels"));

			// Clicking the weapon slot lifts the sword onto the cursor, and clicking the bag slot
			// drops it there.
			Assert.Equal("WeaponSlot: \nBagSlot: Sword\n", Play.Do("send WeaponSlot OnClick\nsend BagSlot OnClick\nframes 1\nlabels"));

			// The random button equips a random item, so only the count of matches is checked.
			Play.Do("send RandomButton OnClick");
			List<InvBaseItem> items = Engine.Find("Database").GetComponent<InvDatabase>().items;
			// The item's place in the list is its id.
			Assert.Single(new[] { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Head }.Select(equipment.GetItem),
				item => item != null && item.id == items.IndexOf(item.baseItem));
			Assert.Empty(Engine.Errors);
		}

		[Theory]
		[InlineData(new[] { 7 }, true)]
		[InlineData(new int[0], false)]   // nothing to equip: still gone, adding nothing
		public void EquipItemsRemovesItselfAddingEquipmentWhenNeeded(int[] ids, bool equipped)
		{
			// The database holds one shield with id 7 and levels 2..4.
			InvDatabase database = new GameObject("db").AddComponent<InvDatabase>();
			database.items.Add(new InvBaseItem { id = 7, name = "Shield", slot = InvBaseItem.Slot.Shield, minItemLevel = 2, maxItemLevel = 4 });
			GameObject hero = new GameObject("hero");
			hero.AddComponent<EquipItems>().itemIDs = ids;
			Engine.Step(1);
			Assert.Null(hero.GetComponent<EquipItems>());
			InvEquipment equipment = hero.GetComponent<InvEquipment>();
			Assert.Equal(equipped, equipment != null);
			// The equipped shield's level is drawn from the base item's min and max.
			if (equipped) Assert.InRange(equipment.GetItem(InvBaseItem.Slot.Shield).itemLevel, 2, 4);
		}

		[Fact]
		public void WornWeaponsModelSitsOnTheWeaponPoint()
		{
			Play.Start("tools");
			PutDownTheCarriedItem();
			Play.Do("frames 1");
			Transform point = Engine.Find("Character/WeaponPoint").transform;
			// Wearing the sword instantiates its model under the weapon point at the point's exact
			// position.
			Assert.Equal("SwordModel(Clone)", point.GetChild(0).name);
			Assert.Equal(point.position, point.GetChild(0).position);
			Play.Do("send WeaponSlot OnClick\nframes 1");   // taken off
			Assert.Equal(0, point.childCount);
			// Re-wearing replaces the model rather than adding a second one.
			Play.Do("send WeaponSlot OnClick\nframes 1");   // worn again: one copy
			Assert.Equal(1, point.childCount);
		}

		[Fact]
		public void SlotsWithoutTheirContainerShowNothingAndHandTheItemBack()
		{
			// Dropping the carried item first makes the boots the only thing that can reach the
			// cursor.
			PutDownTheCarriedItem();
			InvEquipment equipment = new GameObject("equipment").AddComponent<InvEquipment>();
			equipment.Equip(new InvGameItem(1, new InvBaseItem { name = "Boots", slot = InvBaseItem.Slot.Feet }));
			UIEquipmentSlot feet = new GameObject("feet").AddComponent<UIEquipmentSlot>();
			feet.equipment = equipment;
			feet.slot = InvBaseItem.Slot.Feet;
			UIStorageSlot loose = new GameObject("loose").AddComponent<UIStorageSlot>();
			UIEquipmentSlot unworn = new GameObject("unworn").AddComponent<UIEquipmentSlot>();
			// The feet slot is linked to an equipment. The loose slot has no storage, and the
			// unworn slot has no equipment.
			foreach (UIItemSlot slot in new UIItemSlot[] { feet, loose, unworn }) slot.label = slot.gameObject.AddComponent<UILabel>();

			// The first click lifts the boots off the feet slot. The clicks on the two unlinked
			// slots leave the boots on the cursor, and all three labels end up empty.
			foreach (UIItemSlot slot in new UIItemSlot[] { feet, loose, unworn }) slot.gameObject.SendMessage("OnClick");
			Engine.Step(1);
			Assert.Equal(new[] { "", "", "" }, new UIItemSlot[] { feet, loose, unworn }.Select(s => s.label.text));
			feet.gameObject.SendMessage("OnClick");   // the boots were still in hand
			Engine.Step(1);
			Assert.Equal("Boots", feet.label.text);
		}
	}
}
