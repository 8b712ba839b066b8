using System.Collections;
using Sy.Util;
using UnityEngine;

namespace App.View.Actor
{
	/// <summary>
	/// The rim light the battle's avatars are lit with, read from InBuild/Rimlight.
	/// </summary>
	public static class RimlightApplicator
	{
		public class Parameter
		{
			public float[] color = { 1, 1, 1, 1 };
			public float power = 1;
		}

		public static Parameter parameter = new Parameter();

		/// <summary>
		/// Reads the parameter; without the file the defaults stay.
		/// </summary>
		public static IEnumerator LoadRimlightParameter()
		{
			TextAsset text = null;
			yield return SyResources.Load("InBuild/Rimlight", false, handle => text = handle.GetObject<TextAsset>());
			if (text != null)
			{
				parameter = JsonFx.JsonReader.Deserialize<Parameter>(text.text);
			}
		}
	}
}
