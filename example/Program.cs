using System;
using System.IO;

// The start: plays the Unity player's part for the scripts in src/. Each typed line is one player action;
// the screen is printed after it (see README.md for the keys).
public static class Program
{
	public static int Main(string[] args)
	{
		string strDataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
		if (string.IsNullOrEmpty(strDataPath))
			strDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "shootemup-console");

		Host host = new Host(strDataPath);
		Console.WriteLine(host.Boot());

		string strLine;
		while ((strLine = Console.ReadLine()) != null)
		{
			if (strLine.Trim() == "quit")
				break;
			Console.WriteLine("> " + strLine.Trim());
			Console.WriteLine(host.Type(strLine));
		}
		host.Quit();
		return 0;
	}
}
