using System.Collections.Generic;
using Facebook.MiniJSON;

/// <summary>
/// Reads the Graph API answers that FacebookManager asks for.
/// </summary>
public static class Util
{
    /// <summary>
    /// The text fields at the top of a profile answer, such as id and first_name; nested lists
    /// such as friends are left out.
    /// </summary>
    public static Dictionary<string, string> DeserializeJSONProfile(string response)
    {
        Dictionary<string, string> profile = new Dictionary<string, string>();
        Dictionary<string, object> answer = Json.Deserialize(response) as Dictionary<string, object>;
        if (answer != null)
        {
            foreach (KeyValuePair<string, object> field in answer)
            {
                if (field.Value is string)
                    profile[field.Key] = (string)field.Value;
            }
        }
        return profile;
    }

    /// <summary>
    /// The entries of a scores answer's "data" list, each a dictionary with score and user; empty
    /// when there is none.
    /// </summary>
    public static List<object> DeserializeScores(string response)
    {
        Dictionary<string, object> answer = Json.Deserialize(response) as Dictionary<string, object>;
        object data;
        if (answer != null && answer.TryGetValue("data", out data) && data is List<object>)
            return (List<object>)data;
        return new List<object>();
    }
}
