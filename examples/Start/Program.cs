// Does Unity's part: starts the program (see README).
using System;

class Program
{
	static void Main(string[] args)
	{
		Console.WriteLine("start: the build has no start yet");
	}
}
