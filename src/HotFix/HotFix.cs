using System.Text.Json;

namespace HotFix
{
    /// <summary>
    /// JSON for the lab platform's requests and answers; public fields are read and written.
    /// </summary>
    public static class JsonUtil
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), Options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, Options);
        }
    }

    public class LoginData
    {
        public string userName;
        public string password;
    }

    /// <summary>
    /// The login answer: {"code":…, "message":…, "result":{"userInfo":{"id":…}}}; a refused login
    /// has no result.
    /// </summary>
    public class ResultData
    {
        public int code;
        public string message;
        public Result result;

        public class Result
        {
            public UserInfo userInfo;
        }

        public class UserInfo
        {
            public string id;
        }
    }
}
