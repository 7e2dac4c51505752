/*
 * Loads the user's face items from the lessons API into actualItens, and posts coin awards for the
 * user. Both coroutines send the token saved in PlayerPrefs as a header and only log network or
 * HTTP errors. Awake stores the component in the static instance. The coroutines do nothing until
 * a caller runs them with StartCoroutine.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class APICustomize : MonoBehaviour
{
    public static APICustomize instance;

    //Itens do rosto separados por ';' na ordem olhos, bochecha, rosto, oculos
    public string actualItens;

    [Serializable]
    public class UserItens
    {
        public int status;
        public ResponseItens[] response;
    }

    [Serializable]
    public class ResponseItens
    {
        public string eyes;
        public string cheek;
        public string face;
        public string glasses;
    }

    void Awake()
    {
        instance = this;
    }

    public IEnumerator checkItens()
    {
        // The user is picked by ReadingFile.idmatricula, appended to the path.
        using (UnityWebRequest www = UnityWebRequest.Get(ReadingFile.route + "/api/customize/getUserItens/" + ReadingFile.idmatricula))
        {
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("token", Uri.EscapeUriString(PlayerPrefs.GetString("token")));
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                UserItens itens = JsonUtility.FromJson<UserItens>(www.downloadHandler.text);
                // Only a status of 200 in the JSON body updates actualItens, and only from the
                // first response entry; any other status leaves the previous value. For example,
                // eyes "a", cheek "b", face "c" and glasses "d" give "a;b;c;d".
                if (itens.status == 200)
                {
                    ResponseItens r = itens.response[0];
                    actualItens = r.eyes + ";" + r.cheek + ";" + r.face + ";" + r.glasses;
                }
            }
        }
    }

    public IEnumerator GiveCoins(int coins)
    {
        // Users whose userType is above zero get no coins: the coroutine ends before any request
        // is made.
        if (ReadingFile.instance.userType > 0) { yield break; }
        WWWForm form = new WWWForm();
        form.AddField("idusers", ReadingFile.idmatricula);
        form.AddField("coins", coins);
        using (UnityWebRequest www = UnityWebRequest.Post(ReadingFile.route + "/api/customize/giveCoins", form))
        {
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("token", Uri.EscapeUriString(PlayerPrefs.GetString("token")));
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
        }
    }
}
