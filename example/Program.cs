using System;

// Starts the game at the main menu and runs one typed command a line until standard input ends.
public static class Program
{
	public static void Main()
	{
		Host.Boot();
		Console.WriteLine("scene " + UnityEngine.Application.loadedLevelName);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			string output = Host.Execute(line);
			if (output.Length > 0)
				Console.WriteLine(output);
		}
	}
}
