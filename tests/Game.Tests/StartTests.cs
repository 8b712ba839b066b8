using System;
using System.Collections.Generic;
using System.IO;
using BriveRel;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The start and the framework's jobs through Main as Unity starts it: the GameObject "Main" carrying Main,
	// then frames.
	[Collection("PlayerLoop")]
	public class StartTests : IDisposable
	{
		readonly string persistent = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));

		public StartTests()
		{
			PlayerLoop.Reset();
			MainSystem.clear();
			UnityEngine.SceneManagement.SceneManager.LoadScene("Title");
			Application.dataPath = SdkTests.Assets;
			Application.persistentDataPath = persistent;
			Directory.CreateDirectory(persistent);
		}

		public void Dispose()
		{
			PlayerLoop.Reset();
			Directory.Delete(persistent, true);
		}

		internal static Main StartMain(Action<Main> inspector = null)
		{
			var go = new GameObject("Main");
			go.SetActive(false);
			var main = go.AddComponent<Main>();
			if (inspector != null)
				inspector(main);
			go.SetActive(true);
			return main;
		}

		static GameObject Child(GameObject parent, string name)
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		[Fact]
		public void StartReadsTheUrlTableAndInitialisesTheCore()
		{
			StartMain();
			PlayerLoop.Run(3);

			var core = MainSystemCore.Instance;
			Assert.True(core.getInitialize);
			Assert.Equal(1, core.httpURLSize);
			Assert.Equal("api", core.httpURLlabel[core.usedNumber]);
			Assert.Equal("http://127.0.0.1:18080", core.httpURL[core.usedNumber]);
			Assert.Equal("Japanese", FileSystem.Instance.getLanguageName);
		}

		[Fact]
		public void AUrlTableEndingInANewlineStartsAlike()
		{
			var resources = Path.Combine(persistent, "Assets", "BriveRel", "Menu", "Resources");
			Directory.CreateDirectory(resources);
			File.WriteAllText(Path.Combine(resources, "httpURL.txt"), "api,http://127.0.0.1:18080,\n");
			Application.dataPath = Path.Combine(persistent, "Assets");
			StartMain();
			PlayerLoop.Run(3);

			Assert.True(MainSystemCore.Instance.getInitialize);
			Assert.Equal(new[] { "http://127.0.0.1:18080" }, MainSystemCore.Instance.httpURL);
		}

		[Fact]
		public void FirstLoadingSpawnsOneObjectAFrameShowsTheLoadingViewThenFadesIn()
		{
			var fade = Child(new GameObject("FadeNGUI"), "Fade").AddComponent<SpriteRenderer>();
			var prefab = new GameObject("Enemy");
			var view = new GameObject("LoadingView");
			view.SetActive(false);
			bool viewShown = false;
			StartMain(m =>
			{
				m.firstLoadingObject = new GameObject[20];
				for (int i = 0; i < 20; i++)
					m.firstLoadingObject[i] = prefab;
				m.loadingView = view;
			});
			Assert.Equal(FadeMode.Wait, MainSystemCore.Instance.getFadeStatus);

			for (int i = 0; i < 40; i++)
			{
				PlayerLoop.Step();
				viewShown |= view.activeSelf;
			}

			Assert.Equal(20, Array.FindAll(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "Enemy(Clone)").Length);
			Assert.True(viewShown);
			Assert.False(view.activeSelf);
			Assert.False(MainSystemCore.Instance.isLoading());
			Assert.Equal(FadeMode.None, MainSystemCore.Instance.getFadeStatus);
			Assert.Equal(0f, fade.color.a);
		}

		[Fact]
		public void FadeOutEndsInTheSceneChangeItWasGivenAndBackSceneReturns()
		{
			Child(new GameObject("FadeNGUI"), "Fade").AddComponent<SpriteRenderer>();
			StartMain();
			PlayerLoop.Step();
			MainSystemCore.Instance.setFadeSpeed(0.1f);
			MainSystemCore.Instance.startFade(FadeMode.Out);
			MainSystemCore.Instance.setFadeSceneChangeName("Town");

			PlayerLoop.Run(2);
			Assert.Equal("Title", Application.loadedLevelName);
			Assert.InRange(MainSystemCore.Instance.getFadePow, 0.3f, 0.9f);
			PlayerLoop.Run(3);

			Assert.Equal("Town", Application.loadedLevelName);
			MainSystemCore.Instance.sceneChange("Field");
			Assert.Equal("Field", Application.loadedLevelName);

			// The new scene's own Main takes over; going back fades out, then returns to the scene left.
			Child(new GameObject("FadeNGUI"), "Fade");
			StartMain();
			MainSystemCore.Instance.backScene();
			PlayerLoop.Run(30);
			Assert.Equal("Town", Application.loadedLevelName);
		}
	}
}
