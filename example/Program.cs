using System;

/// <summary>
/// The start: does the host's part (what the engine and the scene would do) for the job named by
/// the first argument.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		switch (args.Length > 0 ? args[0] : "")
		{
			case "battle": BattleJob.Run(args); break;
			case "systemtext": SystemTextJob.Run(args); break;
			case "debug": DebugJob.Run(args); break;
			case "ondemand": OnDemandJob.Run(args); break;
			case "story": StoryJob.Run(args); break;
			case "gasha": GashaJob.Run(args); break;
			default:
				Console.WriteLine("usage: dotnet run --project example -- <job>");
				Console.WriteLine("jobs: battle, ondemand, story, systemtext, gasha, debug");
				return 1;
		}
		return 0;
	}
}
