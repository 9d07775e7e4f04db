// The route editor (scene routes: RouteManager, WayPointData, MyBezier) and the route data the levels read (ReadRoute).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Drives the route editor scene through host commands, GUI clicks and mouse drags. It then
	/// checks RouteManager's segments, their waypoint and heading markers, and the XML that Save
	/// writes. Other tests check ReadRoute, which builds segments, roads, routes and groups for the
	/// saved level. Saved presses Save and reloads the file, and Entries, Shape and Numbers turn
	/// its elements into strings and float arrays to compare. Cases that switch to de-DE set the
	/// culture back to invariant before returning, since CurrentCulture is thread state.
	/// </summary>
	public class RouteTests
	{
		/// <summary>
		/// Editor deletes this file first, so a save from an earlier test is not read.
		/// </summary>
		const string File_ = "d:\\waypoints.xml";

		/// <summary>The editor on a fresh copy of waypoints.xml, every segment placed, new points raised to y 0 and focused on segment 15's end.</summary>
		static RouteManager Editor(string culture = null)
		{
			File.Delete(File_);
			Play.Start("routes");
			// The culture is set after Play.Start, which resets it to invariant, so de-DE applies
			// to the editor's own parsing and formatting.
			if (culture != null) CultureInfo.CurrentCulture = new CultureInfo(culture);
			// Each button press is followed by one frame, so the GUI handles it before the next
			// press.
			Play.Do("frames 20\n" + string.Concat(Enumerable.Repeat("button Up\nframes 1\n", 9)) + "button Focus\nframes 1");
			return Engine.Find("RouteManager").GetComponent<RouteManager>();
		}

		/// <summary>Puts the mouse where a world point shows on the screen.</summary>
		static void MouseAt(Vector3 world)
		{
			Vector3 s = Camera.main.WorldToScreenPoint(world);
			// WorldToScreenPoint counts y from the bottom while the engine's mouse counts from the
			// top; with a height of 720, s.y 100 becomes 620.
			Engine.Mouse(s.x, Screen.height - s.y);
		}

		/// <summary>Presses on the marker at from, moves the mouse over to (on the drag plane y 1) and lets go.</summary>
		static void Drag(Vector3 from, Vector3 to)
		{
			MouseAt(from);
			Engine.MouseDown();
			Engine.Step();
			// The target is moved onto the plane y 1 whatever to.y is, so only its x and z matter.
			MouseAt(new Vector3(to.x, 1, to.z));
			Engine.Step(2);
			Engine.MouseUp();
			Engine.Step();
		}

		/// <summary>Clicks the nth GUI entry whose text ends with text, counted from the label after (null: from the top).</summary>
		static void Click(string text, int nth, string after = null)
		{
			// SkipWhile keeps everything from the label named after onward, so nth counts only
			// within that tail; Click("Delete", 2, "Roads") takes the third Delete after Roads.
			var entries = Engine.Gui.SkipWhile(e => after != null && e.Text != after).Where(e => e.Text.EndsWith(text)).ToList();
			Rect r = entries[nth].Rect;
			Engine.Click(r.center.x, r.center.y);
			Engine.Step();
		}

		static void Select(params int[] segments)
		{
			// Each index s clicks the entry at position s among those ending in Selected, counted
			// from the top.
			foreach (int s in segments) Click("Selected", s);
		}

		static XElement Saved()
		{
			// One frame after Save lets the file be written before it is read back.
			Play.Do("button Save\nframes 1");
			return XElement.Load(File_);
		}

		/// <summary>A route's or group's entries as "s3 r1" (segment 3, road 1); a road's as "3 4".</summary>
		static string Entries(XElement root, string kind, int index)
		{
			// Single throws unless exactly one element of that kind has the name, so a missing or
			// duplicated index fails.
			XElement e = root.Elements(kind).Single(x => (string)x.Attribute("name") == index.ToString());
			// Each child gives the first letter of its type plus its name; a missing type becomes
			// a space that Trim drops, so type segment with name 3 gives s3, while road members
			// give bare 3.
			return string.Join(" ", e.Elements().Select(x => ((string)x.Attribute("type") ?? " ").Substring(0, 1).Trim() + (string)x.Attribute("name")));
		}

		static void Near(Vector3 expected, GameObject marker)
		{
			// The failure message shows both vectors.
			Assert.True(Vector3.Distance(expected, marker.transform.position) < 0.01f, expected + " vs " + marker.transform.position);
		}

		[Theory]
		[InlineData(null)]
		[InlineData("de-DE")]
		public void EditorLoadsEverySegmentAndTheCurveFollowsADraggedWaypoint(string culture)
		{
			RouteManager editor = Editor(culture);
			// Every segment loads with a start and an end and ten heading markers.
			Assert.Equal(16, editor.routes.Count);
			Assert.All(editor.routes, r => { Assert.Equal(2, r.GetWaypoints.Count); Assert.Equal(10, r.Headings.Count); });
			WayPointData segment = editor.routes[15];
			Assert.Same(segment.GetWaypoints[1], Engine.Find("RouteManager/15/1"));
			Near(new Vector3(5.25f, Taxi.Road, 10), segment.Headings[0]);
			Near(new Vector3(5.25f, Taxi.Road, 190), segment.Headings[9]);

			// Dragging segment 15's end moves that waypoint; the last heading follows it, and the
			// middle one moves onto the new curve.
			Drag(new Vector3(5.25f, Taxi.Road, 190), new Vector3(30, 0, 170));

			Near(new Vector3(30, Taxi.Road, 170), segment.GetWaypoints[1]);
			Near(new Vector3(30, Taxi.Road, 170), segment.Headings[9]);
			Near(new Vector3(19.34f, Taxi.Road, 101.08f), segment.Headings[5]);   // was (5.25, 0, 112.47) on the straight
			// The first waypoint's x is written with a dot even under de-DE, so the file format
			// does not follow the culture.
			Assert.Equal("5.25", (string)Saved().Elements("segment").Last().Element("waypoint").Attribute("x"));
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void RoutesWindowColoursASegmentAndADisabledOneIsNotDragged()
		{
			RouteManager editor = Editor();
			// Each segment row has three "[ ] " toggles, so 15 * 3 = 45 is the first of segment
			// 15's.
			Click("[ ] ", 15 * 3);
			// With segment 15 disabled, the drag below leaves its end point where it was.
			Click("Enabled", 15);

			Assert.True(editor.routes[15].Red);
			Assert.Equal(Color.red, editor.routes[15].Headings[3].renderer.material.color);
			Drag(new Vector3(5.25f, Taxi.Road, 190), new Vector3(30, 0, 170));
			Near(new Vector3(5.25f, Taxi.Road, 190), editor.routes[15].GetWaypoints[1]);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void EditsSavedThenLoadedAgainGiveTheSameFile()
		{
			RouteManager editor = Editor();
			// Start, Waypoint and End add segment 16, and a second End follows; the file still
			// holds three points for it.
			Play.Do("button Start\nframes 1\nbutton Waypoint\nframes 1\nbutton End\nframes 1\nbutton End\nframes 1");
			Select(15, 16);
			Play.Do("button Make Road\nframes 1");
			Select(11);
			Click("[ ] ", 8, "Roads");
			Play.Do("button Make Route\nframes 1");
			Select(16);
			// From the expected entries: Make Road joins 15 and 16 into road 8, Make Route builds
			// route 2 from segment 11 and road 8, and Make Group builds group 8 from segment 16.
			Play.Do("button Make Group\nframes 1");
			// This open segment is still saved, as the last segment, with only start and waypoint.
			Play.Do("button Start\nframes 1\nbutton Waypoint\nframes 1");   // not ended

			XElement saved = Saved();
			Assert.Equal(new[] { "start", "waypoint" }, saved.Elements("segment").Last().Elements("waypoint").Select(w => (string)w.Attribute("location")));
			XElement segment = saved.Elements("segment").ElementAt(16);
			Assert.Equal("16", (string)segment.Attribute("name"));
			Assert.Equal(new[] { "start", "waypoint", "end" }, segment.Elements("waypoint").Select(w => (string)w.Attribute("location")));
			Assert.Equal("-0.75 0 184", string.Join(" ", segment.Elements("waypoint").Last().Attributes().Take(3).Select(a => a.Value)));
			// Two gaps of ten headings each give 20.
			Assert.Equal(20, segment.Elements("heading").Count());
			Assert.Equal("15 16", Entries(saved, "road", 8));
			Assert.Equal("s11 r8", Entries(saved, "route", 2));
			Assert.Equal("s16", Entries(saved, "group", 8));
			Assert.Equal("5.25 0 190", string.Join(" ", saved.Elements("group").Last().Attributes().Skip(1).Select(a => a.Value)));

			Play.Do("scene routes\nframes 20");
			XElement again = Saved();
			// Reloading reads the saved file, including the open segment as 17, so 16 + 2 = 18
			// segments.
			Assert.Equal(18, Engine.Find("RouteManager").GetComponent<RouteManager>().routes.Count);
			Assert.Equal(Shape(saved), Shape(again));
			// Names, types and locations must match exactly; coordinates need only agree within
			// 0.001, so float round-trips do not fail the comparison.
			Assert.Equal(Numbers(saved), Numbers(again), new Close());
			Assert.Empty(Engine.Errors);
		}

		static string Shape(XElement root)
		{
			return string.Join("\n", root.Descendants().Select(e => e.Name + " " + string.Join(" ", e.Attributes().Where(a => a.Name == "name" || a.Name == "type" || a.Name == "location").Select(a => a.Value))));
		}

		static float[] Numbers(XElement root)
		{
			return root.Descendants().SelectMany(e => e.Attributes().Where(a => a.Name == "x" || a.Name == "y" || a.Name == "z")).Select(a => float.Parse(a.Value)).ToArray();
		}

		class Close : System.Collections.Generic.IEqualityComparer<float>
		{
			public bool Equals(float a, float b) { return Math.Abs(a - b) < 0.001f; }
			/// <summary>
			/// The hash is constant because near-equal floats must hash alike for the tolerant
			/// Equals to stay consistent.
			/// </summary>
			public int GetHashCode(float f) { return 0; }
		}

		[Fact]
		public void ARouteMadeEmptyTakesWhatItsAddIsGiven()
		{
			Editor();
			// With nothing selected, Make Route creates an empty route 2; the selections below are
			// then given to it through its Add.
			Play.Do("button Make Route\nframes 1");
			Select(3);
			Click("[ ] ", 1, "Roads");
			Click("Add", 2, "Routes");
			Assert.Equal("s3 r1", Entries(Saved(), "route", 2));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void DeletingAPickedStartRemovesTheSegmentAndRenumbersRoadsAndRoutes()
		{
			RouteManager editor = Editor();
			Play.Do("button Delete\nframes 1");   // nothing picked yet
			Assert.Equal(16, editor.routes.Count);
			Select(11, 12, 13);
			Play.Do("button Make Route\nframes 1");
			Select(12, 14);
			Play.Do("button Make Group\nframes 1");

			// Dragging in place picks segment 12's start without moving it; the expected
			// renumbering shows 12 removed and 13 and 14 moved down to 12 and 13.
			Drag(new Vector3(-1.75f, 0, 190), new Vector3(-1.75f, 0, 190));
			Play.Do("button Delete\nframes 1");

			Assert.Equal(15, editor.routes.Count);
			Assert.NotNull(Engine.Find("RouteManager/14"));
			Assert.Null(Engine.Find("RouteManager/15"));
			XElement saved = Saved();
			Assert.Equal("s11 s12", Entries(saved, "route", 2));
			Assert.Equal("12", Entries(saved, "road", 6));
			Assert.Equal("13 14", Entries(saved, "road", 7));
			Assert.Equal("r0 r2 r4 r6", Entries(saved, "route", 0));
			Assert.Equal("s13", Entries(saved, "group", 8));   // was s12 s14
			Assert.Empty(Engine.Errors);
		}

		[Theory]
		[InlineData(2, "r0 r3 r5", "r1 r6 r4 r2", "r0 r1 r5 r6")]
		[InlineData(6, "r0 r2 r4", "r1 r6 r5 r3", "r0 r1 r6")]
		public void DeletingARoadRenumbersTheRoutesAndGroups(int road, string route0, string route1, string group0)
		{
			Editor();
			// Eight roads drop to seven; routes and groups lose the deleted road, and later road
			// numbers are renumbered as the expected strings show.
			Click("Delete", road, "Roads");

			XElement saved = Saved();
			Assert.Equal(7, saved.Elements("road").Count());
			Assert.Equal(route0, Entries(saved, "route", 0));
			Assert.Equal(route1, Entries(saved, "route", 1));
			Assert.Equal(group0, Entries(saved, "group", 0));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void DeletingAPickedPointTakesItsTenHeadingsAndAnEndMayThenBeAdded()
		{
			RouteManager editor = Editor();
			Play.Do("button Start\nframes 1\nbutton Waypoint\nframes 1\nbutton End\nframes 1");
			WayPointData segment = editor.routes[16];
			// Start, waypoint and end give two gaps of ten headings each.
			Assert.Equal(20, segment.Headings.Count);

			// The in-place drag picks the middle waypoint without moving it.
			Drag(new Vector3(2.25f, 0, 187), new Vector3(2.25f, 0, 187));
			Play.Do("button Delete\nframes 1\nbutton Delete\nframes 1");
			Assert.Equal(2, segment.GetWaypoints.Count);
			Assert.Equal(10, segment.Headings.Count);
			Assert.True(segment.ended);

			Drag(new Vector3(-0.75f, 0, 184), new Vector3(-0.75f, 0, 184));
			// Deleting the end leaves only the start and no headings and unsets ended, so End may
			// add a new end.
			Play.Do("button Delete\nframes 1");
			Assert.Single(segment.GetWaypoints);
			Assert.Empty(segment.Headings);
			Assert.False(segment.ended);

			Play.Do("button End\nframes 1");
			Assert.Equal(2, segment.GetWaypoints.Count);
			Assert.Equal(10, segment.Headings.Count);

			// A pick holds only until Start begins another segment.
			Vector3 start = segment.GetWaypoints[0].transform.position;
			Drag(start, start);
			// Start adds another segment and drops the pick, so the Delete leaves segment 16's two
			// points, and the count reaches 18.
			Play.Do("button Start\nframes 1\nbutton Delete\nframes 1");
			Assert.Equal(18, editor.routes.Count);
			Assert.Equal(2, segment.GetWaypoints.Count);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void WithNoFileYetTheEditorStartsEmptyAndPutsNewPointsOnTheGround()
		{
			Play.Start("routes");
			File.Delete(File_);
			Play.Do("frames 2\nbutton Start\nframes 1");
			// Without the Up presses that Editor sends, the new start stays on the ground at y -9.
			Assert.Equal(-9, Engine.Find("RouteManager").GetComponent<RouteManager>().routes.Single().GetWaypoints[0].transform.position.y);
			Assert.Empty(Engine.Errors);
		}

		[Theory]
		[InlineData(1, 23.09f, 100, null)]
		[InlineData(2, 30.36f, 300, null)]
		[InlineData(1, 23.09f, 100, "de-DE")]
		public void ReadRouteReadsTheFileOfTheLevel(int level, float second, float group, string culture)
		{
			Play.Start();
			// ReadRoute chooses its data by this level pref.
			PlayerPrefs.SetInt("level", level);
			ReadRoute data = new ReadRoute();
			// de-DE is set only around Read, to show that parsing does not depend on a comma
			// decimal separator.
			if (culture != null) CultureInfo.CurrentCulture = new CultureInfo(culture);
			data.Read();
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

			Assert.All(data.Segments, s => { Assert.Equal(10, s.Waypoints.Count); Assert.Equal("road", s.Type); });
			Assert.Equal(new Vector3(10, Taxi.Road, -1.75f), data.Segments[0].Waypoints[0]);
			Assert.Equal(new Vector3(second, Taxi.Road, -1.75f), data.Segments[0].Waypoints[1]);
			Assert.Equal(new[] { 0, 1 }, data.Routes[0].Roads[0].Segments);
			// Roads are shared objects: route 0's first road is the same instance as group 1's
			// first road.
			Assert.Same(data.Routes[0].Roads[0], data.Groups[1].Roads[0]);
			Assert.Equal(new Vector3(group, Taxi.Road, 0), data.Groups[1]._position);
		}

		[Fact]
		public void TheLevelReadsARouteTheEditorSaved()
		{
			Editor();
			Select(3);
			Click("[ ] ", 1, "Roads");
			Play.Do("button Make Route\nframes 1");
			XElement saved = Saved();
			string resource = Path.Combine(AppContext.BaseDirectory, "Resources", "waypoints.xml");
			string original = File.ReadAllText(resource);
			ReadRoute data = new ReadRoute();
			try
			{
				// The saved file stands in for the resource ReadRoute loads, and finally restores
				// it even if Read throws.
				saved.Save(resource);
				PlayerPrefs.SetInt("level", 1);
				data.Read();
			}
			finally { File.WriteAllText(resource, original); }

			RouteData route = data.Routes[2];
			Assert.Equal(new[] { 3 }, route.Roads[0].Segments);
			// The road made from segment 3 alone belongs to no group, while road 1, added in the
			// editor, is the same instance as route 1's first road.
			Assert.DoesNotContain(route.Roads[0], data.Groups.SelectMany(g => g.Roads));
			Assert.Same(data.Routes[1].Roads[0], route.Roads[1]);
			Assert.Equal(new[] { 2, 3 }, route.Roads[1].Segments);
			Assert.Equal(16, data.Segments.Count);
		}
	}
}
