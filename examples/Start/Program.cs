// Does Unity's part and no more: sets the data folders, switches the debug output on, creates the
// GameObject "Main" carrying Main (its Awake runs as it is added), has the platform SDK initialise its
// service (PlatformService.Initialize) and runs the frames.
using System;
using System.IO;
using UnityEngine;
using Yahoo.GamePlatform;

static class Program
{
	static void Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 30;
		var dir = new DirectoryInfo(AppContext.BaseDirectory);
		while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "001_Sollevik", "Assets")))
			dir = dir.Parent;
		if (dir == null)
			throw new DirectoryNotFoundException("001_Sollevik/Assets");
		Application.dataPath = Path.Combine(dir.FullName, "001_Sollevik", "Assets");
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "Sollevik");
		Directory.CreateDirectory(Application.persistentDataPath);

		BriveRel.MainSystemCore.showDebugMessage(true);
		new GameObject("Main").AddComponent<global::Main>();
		PlatformService.Initialize();
		PlayerLoop.Run(frames);
		var core = BriveRel.MainSystemCore.Instance;
		Console.WriteLine("initialised: " + core.getInitialize + ", URL in use: " + core.httpURLlabel[core.usedNumber] + " " + core.httpURL[core.usedNumber]);
		Console.WriteLine("ran " + Time.frameCount + " frames");
		var service = PlatformService.service_;
		Console.WriteLine("platform service: " + (service != null ? service.gameObject.name : "none") + ", callbacks still counted: " + PlatformService.queuedCallbackCount_);
	}
}
