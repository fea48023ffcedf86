/*
 * Talks to the lab platform's HTTP server. OnLogin posts credentials as a JSON body and keeps the
 * parsed reply in the static resultData. StartExperiment then reads the user id from that reply
 * and stores the returned record id on RuntimeDataFrameComponent, and ExpStep reports one scored
 * step. The query-based calls go through the two-argument SendRequest, which appends the query
 * string built by DictionaryToString to the url. The one-argument overload always targets
 * loginUrl.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Cysharp.Threading.Tasks;
using RenviVel;
using HotFix;
using UnityEngine;
using UnityEngine.Networking;
using System.Text.RegularExpressions;

public class CloudPlatform//登录
{
    public static string loginUrl = "https://api.labcloud.example/lab-server/app/sys/login";//登录
    public static string experimentUrl = "https://api.labcloud.example/lab-server/server/start.do";//实验接口
    public static string expStepUrl = "https://api.labcloud.example/lab-server/onlineexp/expStep.do";//实验步骤
    /// <summary>
    /// Set only by OnLogin, so it stays null until a login has completed, and StartExperiment()
    /// dereferences it.
    /// </summary>
    public static ResultData resultData;

    /// <summary>
    /// Posts the JSON text as a UTF-8 body to loginUrl whatever the payload, and returns the raw
    /// response text; `using var` disposes the request when the method ends, after the text has
    /// been read.
    /// </summary>
    public static async UniTask<string> SendRequest(string requestJsonData)
    {
        using var request = new UnityWebRequest
        {
            method = "POST",
            uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(requestJsonData)),
            url = loginUrl,
            downloadHandler = new DownloadHandlerBuffer()
        };
        request.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
        await request.SendWebRequest();
        return request.downloadHandler.text;
    }

    public static async UniTask<ResultData> OnLogin(string userName, string password)
    {
        string result = await SendRequest(JsonUtil.ToJson(new LoginData
            { userName = userName, password = password }));
        // Each login reply overwrites any earlier one.
        resultData = JsonUtil.FromJson<ResultData>(result);
        return resultData;
    }

    public static async UniTask StartExperiment()
    {
        var instance = RuntimeDataFrameComponent.Instance;
        // OnLogin must have completed first, since this reads the user id from
        // resultData.result.userInfo.id.
        string result = await StartExperiment("1646", resultData.result.userInfo.id);
        // The response text is stored unchanged as the record id.
        instance.recordId = result;
    }

    //开始实验
    //    POST
    // itemID 实验项目ID
    // subID 实验科目次ID
    // userAutoid 用户自动ID
    // key 平台密钥

    public static async UniTask<string> SendRequest(string url, Dictionary<string, string> requestData)
    {
        using var request = new UnityWebRequest
        {
            method = "POST",
            url = url + DictionaryToString(requestData),
            downloadHandler = new DownloadHandlerBuffer()
        };
        Debug.Log(url);
        request.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
        await request.SendWebRequest();
        return request.downloadHandler.text;
    }

    /// <summary>
    /// subID is always sent as "0".
    /// </summary>
    public static async UniTask<string> StartExperiment(string itemID, string userId)
    {
        return await SendRequest(experimentUrl,
            new Dictionary<string, string>
            {
                { "itemID", itemID },
                { "subID", "0" },
                { "userAutoid", userId },
                { "key", "YOUR_PLATFORM_KEY" }
            });
    }

    //步骤上传
    //POST
    // recordid	实验记录id
    // stepnum	操作步骤号
    // stepdesc	操作步骤描述
    // stepscore	单步分数
    // totalScore	总分
    // url http://localhost:8888/onlineexp/expStep.do？recordid=1&stepnum=1&stepdesc=2&stepscore=3&totalScore=4&mode=3

    public static async UniTask<string> ExpStep(string recordId, string stepNum, string stepScore, string stepDesc,
        string totalScore)
    {
        return await SendRequest(expStepUrl,
            new Dictionary<string, string>
            {
                { "recordid", recordId },
                { "stepnum", stepNum },
                { "stepscore", stepScore },
                { "stepdesc", stepDesc },
                { "totalScore", totalScore },
                { "mode", "3" },
                { "type", "study" }
            });
    }

    /// <summary>
    /// Builds "?k1=v1&amp;k2=v2" in dictionary order. For example, {a:1, b:2} becomes
    /// "?a=1&amp;b=2". An empty dictionary gives an empty string, so the url is left bare. Values
    /// are URL-encoded.
    /// </summary>
    private static string DictionaryToString(Dictionary<string, string> parameter)
    {
        string requestString = string.Empty;
        foreach (var item in parameter)
        {
            // The first pair gets "?" and each later pair "&"; keys are appended unencoded, and
            // only values pass through EscapeDataString.
            if (requestString == string.Empty)
            {
                requestString += "?";
            }
            else
            {
                requestString += "&";
            }

            requestString += $"{item.Key}={Uri.EscapeDataString(item.Value)}";
        }

        // Regex.Unescape turns backslash escapes in keys into their characters; the encoded values
        // hold none.
        return Regex.Unescape(requestString);
    }
}
