/*
 * Tracks, per user id, the day a send and an ask last happened, in a SimpleJSON object loaded from
 * and saved to Base64. The Mark calls store today's ToShortDateString under send or ask. The
 * UserCan checks allow an action unless that stored text equals today's.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJSON;

public class RequestFriendsTimesInfo {
    private const string kAskedDateKey = "askeddate";
    private const string kSendDateKey = "senddate";
    
    private JSONClass _mainDic;

    public RequestFriendsTimesInfo() {
        Init(string.Empty);
    }

    public RequestFriendsTimesInfo(string strToLoad) {
        Init(strToLoad);
    }

    /// <summary>
    /// Null or empty input keeps a fresh empty object; otherwise the decoded object replaces it.
    /// </summary>
    public void Init(string str = "") {
        _mainDic = new JSONClass();
        if(!string.IsNullOrEmpty(str)) {
            _mainDic = JSONNode.LoadFromBase64(str).AsObject;
        }
    }

    public string SaveToString() {
        return _mainDic.SaveToBase64();

    }

    public bool ContainsUser(string userId) {
        foreach(KeyValuePair<string, SimpleJSON.JSONNode> jsonData in _mainDic)
        {
            if(jsonData.Key == userId) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// An existing user object is reused, so a stored ask date survives the new send date.
    /// </summary>
    public void MarkSentNow(string userId) {
        JSONClass userDic;

        if(ContainsUser(userId)) {
            userDic = _mainDic[userId].AsObject;
        } else {
            userDic = new JSONClass();
        }

        userDic[kSendDateKey] = DateTime.Now.ToShortDateString();

        _mainDic[userId] = userDic;
    }

    public void MarkAskNow(string userId) {
        JSONClass userDic;

        if(ContainsUser(userId)) {
            userDic = _mainDic[userId].AsObject;
        } else {
            userDic = new JSONClass();
        }

        userDic[kAskedDateKey] = DateTime.Now.ToShortDateString();

        _mainDic[userId] = userDic;
    }

    public bool UserCanSend(string userId) {
        if(!ContainsUser(userId)) {
            return true;
        }

        // Dates are compared as text in the current culture's short format, so a date saved under
        // another format never matches today and the action is allowed again.
        string dateStr = _mainDic[userId].AsObject[kSendDateKey].Value;
        string todayStr = DateTime.Now.ToShortDateString();

        return dateStr != todayStr;
    }

    public bool UserCanAsk(string userId) {
        if(!ContainsUser(userId)) {
            return true;
        }

        string dateStr = _mainDic[userId].AsObject[kAskedDateKey].Value;
        string todayStr = DateTime.Now.ToShortDateString();

        return dateStr != todayStr;
    }

}
