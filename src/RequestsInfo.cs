/*
 * Stores pending requests in a SimpleJSON object persisted as Base64, each under a caller-chosen
 * key with a user id, a leaves count and a type. Callers add entries, test whether any send or
 * askfor entries exist, gather the ids and summed leaves of one type, then remove that type.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class RequestsInfo {
    public const string kRequestTypeAskFor = "askfor";
    public const string kRequestTypeSend = "send";

    private const string kUserIDJsonKey = "userid";
    private const string kLeavesNumberJsonKey = "leavesnumber";
    private const string kRequestTypeJsonKey = "reqtype";

    private JSONClass _mainDic;

    public RequestsInfo() {
        Init(string.Empty);
    }

    public RequestsInfo(string strToLoad) {
        Init(strToLoad);
    }

    public void Init(string str) {
        _mainDic = new JSONClass();

        if(!string.IsNullOrEmpty(str)) {
            _mainDic = JSONNode.LoadFromBase64(str).AsObject;
        }
    }

    public string SaveToString() {
        return _mainDic.SaveToBase64();

    }

    public bool ContainsKey(string key) {
        foreach(KeyValuePair<string, SimpleJSON.JSONNode> jsonData in _mainDic) {
            if(jsonData.Key == key) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Leaves is stored as a number so it can be summed later. reqType is stored as given, so only
    /// entries matching one of the two constants are found by the type queries.
    /// </summary>
    public void Add(string key, string userId, int leavesNumber, string reqType) {
        JSONClass d = new JSONClass();

        d[kUserIDJsonKey] = userId;
        d[kLeavesNumberJsonKey].AsInt = leavesNumber;
        d[kRequestTypeJsonKey] = reqType;

        _mainDic.Add(key, d);
    }

    /// <summary>
    /// Stops at the first send entry; an empty store returns false.
    /// </summary>
    public bool IsSendRequests() {
        foreach(KeyValuePair<string, SimpleJSON.JSONNode> request in _mainDic) {
            JSONNode reqData = request.Value;
            if(reqData[kRequestTypeJsonKey].Value == kRequestTypeSend) {
                return true;
            }
        }

        return false;
    }

    public bool IsAskForRequests() {
        foreach(KeyValuePair<string, SimpleJSON.JSONNode> request in _mainDic) {
            JSONNode reqData = request.Value;
            if(reqData[kRequestTypeJsonKey].Value == kRequestTypeAskFor) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Example: entries (A, 2, send), (B, 3, askfor) and (C, 1, send) queried for send give ids A
    /// and C with leaves 3. A user with two matching entries is listed twice.
    /// </summary>
    public string[] GetPendingRequestsFriendsIds(string requestType, out int leaves) {
        List<string> retVals = new List<string>();
        leaves = 0;

        foreach(KeyValuePair<string, SimpleJSON.JSONNode> request in _mainDic) {
            JSONNode reqData = request.Value;
            if(reqData[kRequestTypeJsonKey].Value == requestType) {
                retVals.Add(reqData[kUserIDJsonKey].Value);

                leaves = leaves + reqData[kLeavesNumberJsonKey].AsInt;
            }
        }

        return retVals.ToArray();
    }

    /// <summary>
    /// Keys are collected first and removed after the loop, since removing during enumeration would
    /// change the collection being walked.
    /// </summary>
    public void RemovePendingRequests(string requestType) {
        List<string> listToRemove = new List<string>();

        foreach(KeyValuePair<string, SimpleJSON.JSONNode> request in _mainDic) {
            JSONNode reqData = request.Value;
            if(reqData[kRequestTypeJsonKey].Value == requestType) {
                listToRemove.Add(request.Key);
            }
        }

        for(int i = 0; i < listToRemove.Count; i++) {
            _mainDic.Remove(listToRemove[i]);
        }
    }
}
