// Stand-in for the game's API server: records each debug request (name and parameters) and answers nothing; a purchase debug request is only recorded, so the billing side stays unpaid.
using System.Collections.Generic;

public static class ApiServer
{
	public class Request
	{
		public string name;
		public Dictionary<string, object> parameters;
	}

	/// <summary>The requests received, in order.</summary>
	public static List<Request> requests = new List<Request>();

	public static void Send(string name, Dictionary<string, object> parameters)
	{
		requests.Add(new Request { name = name, parameters = parameters });
	}

	public static void Reset()
	{
		requests = new List<Request>();
	}
}
