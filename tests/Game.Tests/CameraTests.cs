using System;
using BriveRel;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Camera control and input: a mouse drag moves the camera against the drag; touches reach the objects under them.
	[Collection("PlayerLoop")]
	public class CameraTests : IDisposable
	{
		public CameraTests()
		{
			PlayerLoop.Reset();
			MainSystem.clear();
			Application.dataPath = SdkTests.Assets;
		}

		public void Dispose()
		{
			Input.SetMouseButton(0, false);
			// MainCameraMGR outlives the test: the hold it puts on the camera after an object touch (0.2 s) runs out.
			PlayerLoop.Run(6);
			PlayerLoop.Reset();
		}

		[Fact]
		public void DragMovesTheCameraTheOtherWay()
		{
			var cam = new GameObject("Camera", typeof(Camera));
			var action = cam.AddComponent<MainCameraActionCore>();
			action.camType = CameraControlType.Move;
			action.touchAction = 4;
			StartTests.StartMain();
			PlayerLoop.Step();

			Input.SetMousePosition(new Vector3(640f, 360f, 0f));
			Input.SetMouseButton(0, true);
			PlayerLoop.Run(3);
			Input.SetMousePosition(new Vector3(740f, 360f, 0f));
			PlayerLoop.Run(3);
			Input.SetMouseButton(0, false);
			PlayerLoop.Run(3);

			// 100 of 1280 pixels across a view 2 * 16/9 units wide.
			Assert.Equal(-100f / 1280f * 2f * 16f / 9f, cam.transform.position.x, 3);
			Assert.Equal(0f, cam.transform.position.y, 3);
		}

		// A box at the view's centre that reacts to the touches of touchCheck (its rule for the trigger sets param 0
		// to 1), and the mouse pressed at x on the centre line.
		static OtherObjectAction TouchBox(int touchCheck, ActionTrigger trigger, float x)
		{
			new GameObject("Camera", typeof(Camera)).transform.position = new Vector3(0f, 0f, -10f);
			var box = MessageTests.Scene<OtherObjectAction>("Box", o =>
			{
				o.touchCheck = touchCheck;
				o.addParam(1);
				int i = MessageTests.Rule(o, 0f, ActionTriggerConditions.None, ActionTriggerAction.SetValue, 0, 1);
				o.actionTrigger[i] = trigger;
			});
			box.gameObject.AddComponent<BoxCollider>();
			StartTests.StartMain();
			PlayerLoop.Step();
			Input.SetMousePosition(new Vector3(x, 360f, 0f));
			Input.SetMouseButton(0, true);
			PlayerLoop.Step();
			return box;
		}

		// A click through Input reaches the box under the pointer and fires its TAP rule.
		[Fact]
		public void ClickFiresTheTapRuleOfTheObjectUnderThePointer()
		{
			var box = TouchBox(1, ActionTrigger.TAP, 640f);
			Input.SetMouseButton(0, false);
			PlayerLoop.Run(2);

			Assert.Equal(1, box.getParam()[0]);
		}

		// A finger pressed beside the box and slid onto it fires its SRIDE rule.
		[Fact]
		public void PressBesideAndSlideOntoFiresTheSrideRule()
		{
			var box = TouchBox(16, ActionTrigger.SRIDE, 440f);
			Input.SetMousePosition(new Vector3(640f, 360f, 0f));
			PlayerLoop.Run(2);

			Assert.Equal(1, box.getParam()[0]);
		}

		[Fact]
		public void BalloonIsKeptAboveAModelByTheModelsHeight()
		{
			new GameObject("Camera", typeof(Camera)).transform.position = new Vector3(0f, 0f, -21f);
			StartTests.StartMain(m => new GameObject("UICamera", typeof(Camera)).transform.SetParent(m.transform, false));
			var model = new GameObject("Hero", typeof(SkinnedMeshRenderer));
			var root = new GameObject("UIRoot", typeof(UIRoot));
			var ui = new GameObject("UICamera", typeof(Camera), typeof(UICamera));
			ui.transform.SetParent(root.transform, false);
			var camera = ui.GetComponent<Camera>();
			camera.orthographic = true;
			var balloon = new GameObject("Balloon", typeof(UISprite));
			balloon.transform.SetParent(root.transform, false);

			Func<int, float> above = steps =>
			{
				RelatingObjectMGR.Instance.removeAll();
				RelatingObjectMGR.Instance.add(null, model, balloon, Vector3.zero, (int)alignmentType.up | steps << 16);
				return camera.WorldToScreenPoint(balloon.transform.position).y;
			};

			// Each step adds half the model's drawn height: 60 px a unit at 21 units away, 0.6 of it, 0.9 on NGUI.
			Assert.Equal(60f * 0.6f * 0.9f / 2f, above(2) - above(1), 2);
			Assert.True(above(1) > camera.WorldToScreenPoint(Vector3.zero).y);
		}
	}
}
