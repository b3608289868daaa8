/*
 * Tests single story-screen components in isolation. Each test builds a throwaway scene that holds
 * the component, calls its public methods in the order the story screen would, and steps the host
 * clock. It then checks what the component shows, which events it raises and what it logs. Game
 * loads the first registered scene and its strings, and Scene then replaces it with a scene named
 * Parts. Every test ends by asserting that Host.Exceptions is empty, so an error thrown inside a
 * frame update fails the test as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Sprite = SceneData.SpriteData;
using DoubtType = csStoryDoubtPhaseController.DoubtType;

public class StoryPartsTests : HostTest
{
	// The game manager with its strings, then a scene of the parts under test (wired as a scene is).
	private static csGameManager Game()
	{
		// The scenes are registered before the first one is loaded, and the strings are loaded
		// only after that load.
		Scenes.Register();
		Host.LoadScene(Scenes.First);
		C.GM().loadStrings();
		return C.GM();
	}

	/// <summary>
	/// Registers a scene named Parts whose builder makes a MainRoot-tagged object and then one
	/// object named after T. That object carries T first and then the extra component types in
	/// with. Loading the scene runs the builder, and the component is then found again by type.
	/// MainRoot is created before T's object, so it already exists when T's object is built.
	/// </summary>
	private static T Scene<T>(params Type[] with) where T : Component
	{
		Host.RegisterScene("Parts", () =>
		{
			new GameObject("MainRoot") { tag = "MainRoot" };
			new GameObject(typeof(T).Name, with.Prepend(typeof(T)).ToArray());
		});
		Host.LoadScene("Parts");
		return Object.FindObjectOfType<T>();
	}

	/// <summary>
	/// Finds a descendant by a slash-separated path relative to parent. If the path is missing,
	/// Find returns null and the GetComponent call throws.
	/// </summary>
	private static T Child<T>(Component parent, string path) { return parent.transform.Find(path).GetComponent<T>(); }

	/// <summary>
	/// Samples label.text each time RunUntil evaluates the lambda, until done returns true.
	/// Consecutive repeats are dropped, so the list is the sequence of texts the label went
	/// through. The label is read before done is checked, so the text on the finishing evaluation
	/// is included.
	/// </summary>
	private static List<string> TypeOut(UILabel label, Func<bool> done)
	{
		var shown = new List<string>();
		Host.RunUntil(() =>
		{
			if (shown.Count == 0 || shown.Last() != label.text)
				shown.Add(label.text);
			return done();
		});
		return shown;
	}

	[Fact]
	public void TypeEffectTypesAtItsSpeedObeysItsCodesSkipsMarkupWholeAndStopShowsAll()
	{
		Game();
		TypeEffect effect = Scene<TypeEffect>();
		UILabel label = Child<UILabel>(effect, "_label");
		var frames = new List<(int, float)>();
		int finished = 0;
		effect.evSetAnimationFrame += (no, frame) => frames.Add((no, frame));
		effect.evFinishTypeEffect += () => finished++;
		// At 5 characters per second one character takes 0.2 s, so after 0.3 s only "a" is shown.
		effect.charsPerSecond = 5;

		// Markup is typed in whole steps. [FF0000] arrives in one step, and [-] arrives together
		// with {heart}. @f2@ adds no text but raises evSetAnimationFrame once with (1, 2). @:99@
		// leaves nothing in the text.
		effect.SetText("ab@f2@[FF0000]c[-]@:99@{heart}de", 1);
		Host.Run(0.3f);
		Assert.Equal("a", label.text);
		List<string> shown = TypeOut(label, () => effect.boolDon);
		Assert.Equal(new[] { "a", "ab", "ab[FF0000]", "ab[FF0000]c", "ab[FF0000]c[-]{heart}", "ab[FF0000]c[-]{heart}de" }, shown);
		Assert.Equal(new[] { (1, 2f) }, frames);
		Assert.Equal(1, finished);
		// The vertical label ends with the same text as the horizontal one.
		Assert.Equal("ab[FF0000]c[-]{heart}de", Child<csUIVerticalLabel>(effect, "_labelVer").text);

		// After one step the new line still shows nothing. Stop then shows the whole line at once
		// and raises evFinishTypeEffect again, which brings the count to 2.
		effect.SetText("A long line typed slowly.", 1);
		Host.Step();
		Assert.Equal(string.Empty, label.text);
		effect.Stop();
		Assert.Equal(new[] { string.Empty, "A long line typed slowly." }, TypeOut(label, () => effect.boolDon));
		Assert.Equal(2, finished);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void DrawShowsARowsPicturesOnTheirTexturesAndItsTextThroughTheTypeEffect()
	{
		Game();
		csStoryDraw draw = Scene<csStoryDraw>();
		var data = new csStoryDataManager();
		// Each texture the rows below name is registered under its own name, so the asserts can
		// tell by name which texture each widget received.
		foreach (string name in new[] { "bg01", "bg01_1", "bg01_2", "ch01", "ch02_eye1", "ch02_mouth1", "ch02_mouth1_1", "ch02_mouth1_2" })
			data.setTexDatas(name, new Texture2D(1, 1) { name = name });
		draw.Init(data);
		draw.updatePositions(new List<string> { "C", "L1", "R" });
		draw.setMessageSpeed(99);
		// Builds a slot array of count entries. Cells fill from index 0, a cell with a null key
		// leaves its slot null, and slots past the given cells stay null.
		Sprite[] Cells(int count, params (string key, string pos)[] cells)
		{
			var sprites = new Sprite[count];
			for (int i = 0; i < cells.Length; i++)
			{
				if (cells[i].key == null)
					continue;
				sprites[i] = new Sprite();
				sprites[i].Init(cells[i].key, cells[i].pos);
			}
			return sprites;
		}

		// Only the background group and the third group are filled, and the fifth group is passed
		// as null. The asserts below show ch01 placed under C and ch02's eye and mouth placed
		// under R.
		draw.setSprites(Cells(2, ("bg01", "")), Cells(2), Cells(7, ("I:ch01:C", ""), ("ch02:eye1:mouth1:R:x", "")), Cells(4), null, Cells(3));
		draw.setViews();
		draw.drawBG();
		draw.drawEfBg();
		draw.drawCh();
		draw.drawEfCg();
		draw.drawHeroine();
		draw.drawEffectFront();
		draw.setText("Steam hangs.@f2@", 30, 2, true, 2, csStory.ControllType.NORMAL, csStory.PageType.PLAY, true, 0, csStory.FrameType.NORMAL);

		UITexture bg = Child<UITexture>(draw, "BG_1");
		// Right after drawing, the first background counts as animating while the first image does
		// not.
		Assert.True(draw.isAnimaationingSsSprite(csStory.ControllType.WAIT_BG1));
		Assert.False(draw.isAnimaationingSsSprite(csStory.ControllType.WAIT_IMG1));
		// Once typing and the autoplay background animation end, the background shows bg01_2 and
		// the mouth shows ch02_mouth1_2. These are the last of the suffixed textures registered
		// for each.
		Assert.True(Host.RunUntil(() => draw.isTypeEffectDone() && !draw.isAnimaationingSsSprite(csStory.ControllType.WAIT_BG1_AUTOPLAY)));
		Assert.True(bg.gameObject.activeSelf);
		Assert.Equal("bg01_2", bg.mainTexture.name);
		Assert.False(Child<UITexture>(draw, "BG_2").gameObject.activeSelf);
		Assert.Equal(("ch01", "C"), (draw.TalkChars[0].Body.mainTexture.name, draw.TalkChars[0].transform.parent.name));
		Assert.Equal(("ch02_eye1", "R"), (draw.TalkChars[1].Body.mainTexture.name, draw.TalkChars[1].transform.parent.name));
		Assert.Equal("ch02_mouth1_2", Child<UITexture>(draw.TalkChars[1], "_texMouth").mainTexture.name);
		Assert.False(draw.TalkChars[2].gameObject.activeSelf);
		UILabel label = draw.GetComponentInChildren<UILabel>();
		// The @f2@ code is gone from the shown text, and the label takes size 30 from setText.
		Assert.Equal(("Steam hangs.", 30), (label.text, label.fontSize));

		// NONE in a background or character slot hides what it drew, while a null slot leaves the
		// first character shown.
		draw.setSprites(Cells(2, ("NONE", "")), Cells(2), Cells(7, (null, null), ("NONE", "")), Cells(4), null, Cells(3));
		draw.drawBG();
		draw.drawCh();
		Assert.False(bg.gameObject.activeSelf);
		Assert.True(draw.TalkChars[0].gameObject.activeSelf);
		Assert.False(draw.TalkChars[1].gameObject.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	// The pick goes on to the story (StoryTests).
	[Fact]
	public void SelectShowsTheRowsChoicesAndAPickClearsThem()
	{
		csSelectObj select = Scene<csSelectObj>();
		var choices = new List<SelectData>
		{
			new SelectData { localId = "c1", link = "10", text = "The owner" },
			new SelectData { localId = "c2", link = "15", text = "The cook" },
			new SelectData { localId = "c1", link = "20", text = "The guest" },
		};

		// Only choices whose localId is c1 are shown, in list order, as Select1 and Select2. The
		// c2 choice gets no button, so Select3 does not exist.
		select.showSelectObjs(choices, "c1");
		Assert.True(select.IsWaitForSelect);
		Assert.Equal(new[] { "The owner", "The guest" }, new[] { "Select1", "Select2" }.Select(n => Child<UILabel>(select, n).text));
		Assert.Null(select.transform.Find("Select3"));

		// OnSelect takes the button number as a string. One step later the choice buttons are
		// gone, and one child is left under the select object.
		select.SendMessage("OnSelect", "2");
		Host.Step();
		Assert.False(select.IsWaitForSelect);
		Assert.Equal(1, select.transform.childCount);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ThreeDimensionalDoorsOpenOnTheirSideWithTheirSound()
	{
		Game();
		csDoubtPart3DContent content = Scene<csDoubtPart3DContent>(typeof(Animation));
		Transform left = content.transform.Find("_leftTrueDoor"), right = content.transform.Find("_rightDoubtDoor");

		// The left door, selected with true and then opened, turns to 270 degrees about y within a
		// second. The right door stays unrotated, the hint is hidden, and both the door-open sound
		// and the Good sound are logged.
		content.SelectLeftTrue(true);
		content.OpenLeftTrueDoor();
		Host.Run(1f);
		Assert.Equal(270f, left.localRotation.eulerAngles.y, 1);
		Assert.Equal(Quaternion.identity, right.localRotation);
		Assert.False(left.Find("_objHint").gameObject.activeSelf);
		Assert.Contains(Host.Logs, l => l.StartsWith("SE doubt DoorOpen"));
		Assert.Contains(Host.Logs, l => l.StartsWith("SE doubt Good"));

		// The right door opened after a false selection logs the Bad sound. ResetDoubtPart then
		// returns the left door to its starting rotation.
		content.SelectRightDoubt(false);
		content.OpenRightDoubtDoor();
		Host.Run(1f);
		Assert.NotEqual(Quaternion.identity, right.localRotation);
		Assert.Contains(Host.Logs, l => l.StartsWith("SE doubt Bad"));
		content.ResetDoubtPart();
		Assert.Equal(Quaternion.identity, left.localRotation);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SwipePastTheDoubtRadiusBreaksTheGlassAndEndsTheActionWithItsTutorialShownOnce()
	{
		Game();
		csDoubtPartAction action = Scene<csDoubtPartAction>();
		csTouchFollow touch = Child<csTouchFollow>(action, "_touchFollow");
		Transform glass = action.transform.Find("_objGlassbreak");
		int finished = 0;
		action.evDoubtPartActionFinish += () => finished++;
		// Moves the current touch through each y at x 100, sending one drag per point, and then
		// sends a release.
		void Swipe(params float[] ys)
		{
			foreach (float y in ys)
			{
				UICamera.currentTouch.pos = new Vector2(100f, y);
				touch.SendMessage("OnDrag", Vector2.zero);
			}
			touch.SendMessage("OnPress", false);
		}

		// The first play builds two images and keeps touch off until the tutorial popup, which
		// opens within 3 seconds, is closed.
		action.PlayDoubtPartAction("01_01_01");
		Assert.Equal(2, Child<UIWidget>(action, "_widgetImages").transform.childCount);
		Assert.False(touch.touchEnable);
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<csDoubtPartActionTutorialPopup>() != null, 3f));
		Assert.False(touch.touchEnable);
		Object.FindObjectOfType<csDoubtPartActionTutorialPopup>().SendMessage("OnClose");
		Assert.True(touch.touchEnable);

		// A swipe from y 100 ending at 350 does not finish the action, but one ending at 450 does.
		// The distance needed therefore lies between 250 and 350.
		Swipe(100f, 350f);
		Assert.Equal(0, finished);
		// A swipe let go short of the radius stops its lightning.
		Assert.Equal("Particles Stop _particleLightning", Host.Logs.Last(l => l.StartsWith("Particles")));
		Swipe(100f, 450f);
		Assert.Equal(1, finished);
		Assert.False(touch.touchEnable);
		// The broken glass is scaled to 1.6 in x.
		Assert.Equal(1.6f, glass.localScale.x, 3);

		// After a step and Reset, a second play turns touch on within 3 seconds with no tutorial
		// popup, because the tutorial is shown only once.
		Host.Step();
		action.Reset();
		action.PlayDoubtPartAction("01_01_01");
		Assert.True(Host.RunUntil(() => touch.touchEnable, 3f));
		Assert.Null(Object.FindObjectOfType<csDoubtPartActionTutorialPopup>());
		Assert.Empty(Host.Exceptions);
	}
}
