// Stand-in for the Prime31 utilities (Prime31.Json, Utils): no network is used; JSON is written by System.Text.Json.
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
	public static class Json
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static string encode(object obj)
		{
			return JsonSerializer.Serialize(obj, options);
		}
	}

	public static class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(Json.encode(obj));
		}
	}
}
