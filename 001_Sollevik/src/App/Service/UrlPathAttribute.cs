using System;

namespace App.Service
{
	/// <summary>
	/// The server path a service method requests.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class UrlPathAttribute : Attribute
	{
		public string Path { get; private set; }

		public UrlPathAttribute(string path)
		{
			Path = path;
		}
	}
}
