using System;
using BriveRel;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Camera control from input: a mouse drag moves the camera against the drag.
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
	}
}
