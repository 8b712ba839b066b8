using System;
using BriveRel;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The message window and the object behaviours in a scene Main has started, run frame by frame.
	[Collection("PlayerLoop")]
	public class MessageTests
	{
		static readonly Rect Full = new Rect(0, 0, 1, 1);
		readonly Camera camera;

		public MessageTests()
		{
			PlayerLoop.Reset();
			Application.dataPath = SdkTests.Assets;
			camera = new GameObject("Camera").AddComponent<Camera>();
			new GameObject("Main").AddComponent<global::Main>();
		}

		// A scene object as the Inspector leaves it: its fields are set before its Awake.
		internal static T Scene<T>(string name, Action<T> inspector) where T : Component
		{
			var go = new GameObject(name);
			go.SetActive(false);
			var c = go.AddComponent<T>();
			inspector(c);
			go.SetActive(true);
			return c;
		}

		static void Until(Func<bool> done, int frames = 150)
		{
			for (int i = 0; !done(); i++)
			{
				Assert.True(i < frames, "not reached in " + frames + " frames");
				PlayerLoop.Step();
			}
		}

		// A message system whose window template holds text lines Line0, Line1, … a line height apart.
		static MessageSystem Messages(int lines, MessageSystemCore.FormFeedType feed, string text)
		{
			var window = new GameObject("NormalWindow");
			window.SetActive(false);
			for (int i = 0; i < lines; i++)
			{
				var line = new GameObject("Line" + i);
				line.transform.SetParent(window.transform, false);
				line.transform.localPosition = new Vector3(0f, -i, 0f);
				line.AddComponent<UILabel>();
				line.AddComponent<OtherObjectAction>().objectKind = GameObjectKind.TextBox;
			}
			return Scene<MessageSystem>("MS", m =>
			{
				m.textBoxWindowObjects = new[] { window };
				m.lineCount = lines;
				m.formFeed = feed;
				m.messageObject = new GameObject[1];
				m.messageFileName = new[] { text };
			});
		}

		// A message typed into the window's text box page by page; its shake and wait are
		// queued as message commands that Main runs each frame, and a press on the window skips the shake.
		[Fact]
		public void MessageIsTypedPageByPageRunningAndSkippingItsCommands()
		{
			const string words = "abcdefghijklmnopqrstuvwxyzabcdefghijklmn";
			var ms = Messages(1, MessageSystemCore.FormFeedType.CR_LF, "[comm:allSHAKE 0.1 0.1 0 5 ]" + words + "[comm:allWAIT 0.3 ]K\fLM");
			UILabel label = null;
			Until(() => (label = ms.GetComponentInChildren<UILabel>()) != null && label.text.Contains("ab"));
			var box = label.GetComponent<OtherObjectAction>();
			Assert.DoesNotContain(words, label.text);
			Assert.Equal(1, OtherObjectActionCore.getMessageCommandCount);
			Until(() => camera.rect != Full, 3);

			var press = ms.GetComponentInChildren<UIEventTrigger>();
			PlayerLoop.Call(press, "OnPress", true);
			Until(() => box.getTextBoxStatus() != TextBoxSatus.Run, 6);
			Assert.EndsWith(words, label.text);
			Assert.Equal(TextBoxSatus.WaitCommand, box.getTextBoxStatus());
			Assert.Equal(Full, camera.rect);
			Assert.Equal(1, OtherObjectActionCore.getMessageCommandCount);

			float waitFrom = Time.time;
			Until(() => label.text.EndsWith(words + "K"));
			Assert.True(Time.time - waitFrom >= 0.3f - 1e-4f);
			Until(() => box.getTextBoxStatus() == TextBoxSatus.PfWait);
			PlayerLoop.Call(press, "OnPress", true);
			Until(() => label.text.EndsWith("LM"));
			Assert.DoesNotContain("abc", label.text);
			Until(() => ms == null);
			Assert.Equal(0, OtherObjectActionCore.getMessageCommandCount);
		}

		// A line break goes on on the window's next line, and the page after it follows.
		[Fact]
		public void LineBreakGoesOnOnTheNextLineAndThePageFollows()
		{
			var ms = Messages(2, MessageSystemCore.FormFeedType.CR_LF, "ab\ncd\fef");
			UILabel[] lines = null;
			Until(() => (lines = ms.GetComponentsInChildren<UILabel>()).Length == 2 && lines[1].text.EndsWith("cd"));
			Assert.EndsWith("ab", lines[0].text);
			Until(() => lines[0].text.EndsWith("ef"));
		}

		// The Scroll feed, a window's default, scrolls a full window on: its top line box comes back at the
		// bottom with the next line.
		[Fact]
		public void ScrollFeedBringsTheTopLineBackAtTheBottomWithTheNextLine()
		{
			var ms = Messages(2, MessageSystemCore.FormFeedType.Scroll, "ab\ncd\nef");
			UILabel[] lines = null;
			Until(() => (lines = ms.GetComponentsInChildren<UILabel>()).Length == 2 && lines[0].text.EndsWith("ef"));
			Assert.Equal(-1f, lines[0].transform.position.y);
			Assert.EndsWith("cd", lines[1].text);
		}

		// A log command closing the text is run, and the message ends.
		[Fact]
		public void ALogCommandClosingTheTextEndsTheMessage()
		{
			var ms = Messages(1, MessageSystemCore.FormFeedType.CR_LF, "ab[comm:mesLOG ]");
			Until(() => ms == null);
		}

		// One rule of the table: a timer counted every frame, the condition "param 0 <cond> 2", the action on param[target].
		internal static int Rule(OtherObjectAction o, float time, ActionTriggerConditions cond, ActionTriggerAction act, int target, float value)
		{
			int i = o.addActionTrigger(1);
			o.actionTrigger[i] = ActionTrigger.Touch;
			o.actionTriggerType[i] = ActionTriggerType.Timer;
			o.actionTriggerTime[i] = time;
			o.actionTriggerConditions[i] = cond;
			o.actionTriggerConditionsValue[i] = 2;
			o.actionTriggerAction[i] = act;
			o.actionTriggerActionParam[i] = target;
			o.actionTriggerActionValue[i] = value;
			return i;
		}

		// A rule table added rule by rule: a 0.2 s timer adds 1 to param 0 while it is below 2,
		// a second rule sets param 1 to 7 once param 0 equals 2, and a third copies param 1 into param 2 then.
		[Fact]
		public void TimerRuleActsWhileItsConditionHolds()
		{
			var obj = Scene<OtherObjectAction>("Counter", o =>
			{
				o.addParam(3);
				Rule(o, 0.2f, ActionTriggerConditions.Less, ActionTriggerAction.AddValue, 0, 1);
				Rule(o, 0f, ActionTriggerConditions.Equal, ActionTriggerAction.SetValue, 1, 7);
				Rule(o, 0f, ActionTriggerConditions.Equal, ActionTriggerAction.SetParam, 2, 1);
			});
			PlayerLoop.Run(4);
			Assert.Equal(new double[] { 0, 0, 0 }, obj.getParam());
			Until(() => obj.getParam()[0] == 1, 5);
			Assert.Equal(0, obj.getParam()[1]);
			Until(() => obj.getParam()[1] == 7, 8);
			PlayerLoop.Run(30);
			Assert.Equal(new double[] { 2, 7, 7 }, obj.getParam());
		}

		// An HP gauge registered full follows the SetGaugeParam rule its button fires: 30 of 60 draws it half wide.
		[Fact]
		public void GaugeRegisteredFullFollowsSetGaugeParamDown()
		{
			var gauge = Scene<OtherObjectAction>("Hp", o =>
			{
				o.objectKind = GameObjectKind.UI;
				o.gaugeType = GaugeType.Horizontal;
				o.gaugeProgress = 1f;
				o.gameObject.AddComponent<SpriteRenderer>().sprite = Sprite.Create(null, new Rect(0, 0, 200, 20), Vector2.zero);
				o.addParam(1);
				o.param[0] = 30;
				int i = Rule(o, 0f, ActionTriggerConditions.None, ActionTriggerAction.SetGaugeParam, 0, 60);
				o.actionTrigger[i] = ActionTrigger.NGUI_PRESS;
				EventDelegate.Add(o.gameObject.AddComponent<UIButton>().onClick, o.onNGUIButton);
			});
			PlayerLoop.Run(2);
			Assert.Equal(1f, gauge.transform.localScale.x);
			PlayerLoop.Call(gauge.GetComponent<UIButton>(), "OnClick");
			PlayerLoop.Run(2);
			Assert.Equal(0.5f, gauge.transform.localScale.x, 3);
		}

		// A zoom pop-up grows the object in; end() shrinks it out, and its close loads the
		// follow-up object it was handed and runs its dispose rule once.
		[Fact]
		public void PopUpZoomsInThenOutAndLoadsTheFollowUp()
		{
			var next = new GameObject("Next");
			var box = Scene<OtherObjectAction>("Box", o =>
			{
				o.objectKind = GameObjectKind.UI;
				o.objectPopUp = ExecutePopUpAction.Zoom;
				o.popupSpeed = 0.25f;
				o.addParam(1);
				int rule = Rule(o, 0f, ActionTriggerConditions.None, ActionTriggerAction.AddValue, 0, 1);
				o.actionTrigger[rule] = ActionTrigger.ObjectDispose;
			});
			PlayerLoop.Step();
			Assert.InRange(box.transform.localScale.x, 0.01f, 0.5f);
			Until(() => box.getPopUpState == (int)PopUpMode.Normal, 8);
			Assert.Equal(1f, box.transform.localScale.x);

			box.end(new[] { next });
			PlayerLoop.Step();
			Assert.InRange(box.transform.localScale.x, 0.01f, 0.99f);
			Until(() => box == null, 8);
			Until(() => GameObject.Find("Next(Clone)") != null, 4);
			Assert.Equal(1, box.getParam()[0]);
		}
	}
}
