// Stand-in for the Facebook SDK for Unity (results and callback types): no network is used; a result reads its raw JSON.
using System.Collections.Generic;
using System.Linq;
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook.Unity
{
	internal interface IFacebookCallbackHandler
	{
	}

	internal interface IFacebookResultHandler
	{
	}

	internal class ResultContainer
	{
		public ResultContainer(string result)
		{
			RawResult = result;
			ResultDictionary = Json.Deserialize(result) as Dictionary<string, object>;
		}

		public string RawResult { get; private set; }

		public IDictionary<string, object> ResultDictionary { get; private set; }
	}

	internal class Result : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
	{
		public Result(ResultContainer container, string error)
		{
			RawResult = container.RawResult;
			ResultDictionary = container.ResultDictionary;
			Error = error;
		}

		public string Error { get; private set; }

		public IDictionary<string, object> ResultDictionary { get; private set; }

		public string RawResult { get; private set; }

		public bool Cancelled { get { return Equals(Get("cancelled"), true); } }

		public AccessToken AccessToken { get { return Cancelled || Error != null ? null : AccessToken.CurrentAccessToken; } }

		public IList<object> ResultList { get { return Get("data") as IList<object>; } }

		/// <summary>
		/// Always null in this stub; in the Facebook SDK, a graph result whose response is an image
		/// carries that image here as a Texture2D.
		/// </summary>
		public Texture2D Texture { get { return null; } }

		public string RequestID { get { return Get("request") as string; } }

		public IEnumerable<string> To { get { return ((Get("to") as IEnumerable<object>) ?? new object[0]).Select(o => o.ToString()); } }

		public string PostId { get { return Get("id") as string; } }

		object Get(string key)
		{
			object value = null;
			if (ResultDictionary != null)
				ResultDictionary.TryGetValue(key, out value);
			return value;
		}
	}
}
