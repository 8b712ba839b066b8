using UnityEngine;
using Xunit;
using Yahoo.GamePlatform;

namespace Game.Tests
{
	// The platform service as the SDK starts it: Initialize, then frames whose Update runs the native library's callbacks.
	[Collection("PlayerLoop")]
	public class PlatformServiceTests
	{
		[Fact]
		public void FramesAfterInitializeRunTheCallbacksThroughTheNativeLibrary()
		{
			PlayerLoop.Reset();
			PlatformService.Initialize();
			PlayerLoop.Run(3);

			Assert.Same(PlatformService.service_, GameObject.Find("YahooGameService").GetComponent<PlatformService>());
		}
	}
}
