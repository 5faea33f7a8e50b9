using System;

/// <summary>Starts the game and takes one command a line on stdin until it quits.</summary>
public static class Program
{
	public static void Main()
	{
		Host.Start();
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length > 0 && !line.StartsWith("#"))
				Console.WriteLine("> " + line);
			Host.Command(line);
		}
	}
}
