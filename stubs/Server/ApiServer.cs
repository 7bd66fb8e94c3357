// Stand-in for the game's API server: records each debug request (name and parameters) and answers it; its billing side answers unpaid.
using System.Collections.Generic;

public static class ApiServer
{
	public class Request
	{
		public string name;
		public Dictionary<string, object> parameters;
		public string answer;
	}

	/// <summary>The requests received, in order.</summary>
	public static List<Request> requests = new List<Request>();
	/// <summary>Purchase debug mode of the billing side: off unless a test sets it.</summary>
	public static bool purchaseDebugMode;

	/// <summary>Records the request and answers it; a purchase request is answered with the billing side's own mode.</summary>
	public static string Send(string name, Dictionary<string, object> parameters)
	{
		string answer = name.Contains("Purchase") ? "purchaseDebugMode=" + purchaseDebugMode : "OK";
		requests.Add(new Request { name = name, parameters = parameters, answer = answer });
		return answer;
	}

	public static void Reset()
	{
		requests = new List<Request>();
		purchaseDebugMode = false;
	}
}
