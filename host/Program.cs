// Start of the program: dotnet run --project host, then one command a line on standard input.
using System;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Engine.SceneLoaded += scene => Console.WriteLine("[scene] " + scene);
			Game.Boot();
			string line;
			while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
			{
				string output = Game.Command(line);
				if (output.Length > 0) Console.WriteLine(output);
			}
			Application.Quit();
			return 0;
		}
	}
}
