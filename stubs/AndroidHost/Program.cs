/*
 * The device's console for the Android stand-in: it starts the app and reads commands from
 * standard input while the UI thread keeps running, printing the screen after each one. What the
 * app writes to the console goes to standard error, as it would go to the device's log.
 */
using System;
using Android.App;

static class Program
{
	static void Main()
	{
		var screen = Console.Out;
		Console.SetOut(Console.Error);
		Host.Start(typeof(HearCoachUI_MonoDroid.HearCoachApplication).Assembly);
		screen.Write(Host.Screen());
		screen.Flush();
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			screen.Write(Host.Command(line));
			screen.Flush();
		}
	}
}
