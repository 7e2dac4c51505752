/*
 * Plays a lesson video fetched through the Vimeo API and reports its end to GeneralScript.
 * fakeStart launches secondStart, which caches components and runs GetVimeoVideoUrl; that call
 * hands the first file link from the JSON response to OnVimeoUrlReceived, which passes it to
 * PlayVideoFromURL. Once preparation completes, playback begins and two coroutines start:
 * setvideoTime mirrors playback time on the slider, and checkEnd waits for loopPointReached, then
 * plays the end animation and calls LiberarAvanco(true). DownloadAndPlayVideo and PlayVideo offer
 * the same flow from a downloaded temporary file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Video;

public class VideoController : MonoBehaviour
{
    VideoPlayer video;
    public Slider videoTime;
    public Sprite pause, unpause;
    public Image buttonPause;
    Animator thisAnime;

    Text txtcache;
    Cache newcache;
    private bool freeCache;
    /// <summary>
    /// Set by EndReached and polled by checkEnd; setting it true from outside also triggers the end
    /// sequence.
    /// </summary>
    public bool endVideo;

    /// <summary>
    /// Sent as a Bearer token in the Authorization header of each API request.
    /// </summary>
    private string vimeoAccessToken = "YOUR_VIMEO_ACCESS_TOKEN";
    /// <summary>
    /// GetVimeoVideoUrl appends the video id to this string exactly as it stands.
    /// </summary>
    public string vimeoApiUrl = "https://api.vimeo.com";

    /// <summary>
    /// Caches the Animator and VideoPlayer before the request, because the callback and later
    /// coroutines use them; txtcache is looked up only after the request finishes, whatever its
    /// outcome.
    /// </summary>
    IEnumerator secondStart(string publishId)
    {
        thisAnime = GetComponent<Animator>();
        video = GetComponent<VideoPlayer>();
        video.targetCamera = Camera.main;

        Debug.Log("[com.privalor.AppClass] - Iniciando secondStart para o ID: " + publishId);
        yield return StartCoroutine(GetVimeoVideoUrl(publishId, OnVimeoUrlReceived));


        txtcache = GetComponentInChildren<Text>();
    }

    void OnVimeoUrlReceived(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            Debug.LogError("[com.privalor.AppClass] - Falha ao obter o URL do vídeo do Vimeo");
            return;
        }

        Debug.Log("[com.privalor.AppClass] - URL do vídeo obtida: " + url);
        PlayVideoFromURL(url);
    }

    /// <summary>
    /// idmedia is ignored; only publishId reaches the request.
    /// </summary>
    public void fakeStart(int idmedia, string publishId)
    {
        StartCoroutine(secondStart(publishId));
    }

    /// <summary>
    /// Polls every 0.25 unscaled seconds so the button icon follows the player's state, including
    /// changes not made through pauseVideo.
    /// </summary>
    IEnumerator checkPause()
    {
        while (true)
        {
            if (video.isPlaying)
            {
                buttonPause.sprite = pause;
            }
            else
            {
                buttonPause.sprite = unpause;
            }
            yield return new WaitForSecondsRealtime(.25f);
        }
    }

    /// <summary>
    /// Started from prepareCompleted, so the wait loop normally exits at once. Example: a 90.5 s
    /// clip sets maxValue to 90.5, and value then advances once per real second.
    /// </summary>
    IEnumerator setvideoTime()
    {
        while (!video.isPrepared)
        {
            yield return new WaitForEndOfFrame();
        }
        video.Play();
        StartCoroutine(checkPause());
        videoTime = GetComponentInChildren<Slider>();
        videoTime.maxValue = Convert.ToSingle(video.length);
        while (true)
        {
            videoTime.value = Convert.ToSingle(video.time);
            yield return new WaitForSecondsRealtime(1);
        }
    }

    /// <summary>
    /// Each physics step re-checks endVideo. After the end, it waits one second, re-applies the
    /// RectTransform's current anchoredPosition across end-of-frame waits, and finally stops
    /// playback.
    /// </summary>
    IEnumerator checkEnd()
    {
        video.loopPointReached += EndReached;
        while (!endVideo)
        {
            yield return new WaitForFixedUpdate();
        }
        thisAnime.enabled = true;
        thisAnime.SetTrigger("end");
        GeneralScript.instance.LiberarAvanco(true);
        yield return new WaitForSecondsRealtime(1);
        RectTransform rectVideo = thisAnime.gameObject.GetComponent<RectTransform>();
        Vector2 rect = rectVideo.anchoredPosition;
        yield return new WaitForEndOfFrame();
        rectVideo.anchoredPosition = rect;
        yield return new WaitForEndOfFrame();
        video.Stop();
    }

    void EndReached(VideoPlayer vp)
    {
        endVideo = true;
    }

    public void pauseVideo()
    {
        if (video.isPlaying)
        {
            video.Pause();
        }
        else
        {
            video.Play();
        }
    }

    /// <summary>
    /// Seeks only in a frame where the left button was just pressed and the source allows seeking;
    /// slider changes from other input do not move playback.
    /// </summary>
    public void changeValue()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (video.canSetTime)
            {
                video.time = videoTime.value;
            }
        }
    }

    public void ShowHide()
    {
        bool showHide = thisAnime.GetBool("show");
        thisAnime.SetBool("show", !showHide);
    }

    /// <summary>
    /// Invokes the callback exactly once: with null on a network or HTTP error, otherwise with the
    /// parsed link, which can itself be null.
    /// </summary>
    public IEnumerator GetVimeoVideoUrl(string videoId, System.Action<string> onVideoUrlReceived)
    {
        string apiUrl = vimeoApiUrl + videoId;
        UnityWebRequest www = UnityWebRequest.Get(apiUrl);
        www.SetRequestHeader("Authorization", "Bearer " + vimeoAccessToken);

        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.LogError("[com.privalor.AppClass] - Erro ao acessar a API do Vimeo: " + www.error);
            onVideoUrlReceived.Invoke(null);
        }
        else
        {
            string jsonResponse = www.downloadHandler.text;
            Debug.Log("[com.privalor.AppClass] - Resposta da API do Vimeo: " + jsonResponse);
            string videoUrl = ExtractDirectVideoUrlFromJson(jsonResponse);
            onVideoUrlReceived.Invoke(videoUrl);
        }
    }

    /// <summary>
    /// Only the first file's link is used; a missing or empty files array, or a null first entry,
    /// gives null. Example: {"files":[{"link":"a"},{"link":"b"}]} yields "a". Malformed JSON makes
    /// FromJson throw.
    /// </summary>
    private string ExtractDirectVideoUrlFromJson(string jsonResponse)
    {
        VimeoResponse response = JsonUtility.FromJson<VimeoResponse>(jsonResponse);
        string url = (response?.files != null && response.files.Length > 0) ? response.files[0]?.link : null;
        Debug.Log("[com.privalor.AppClass] - Link recebido pelo Vimeo: " + url);

        return url;
    }

    /// <summary>
    /// Streams directly: switches the source to Url, prepares, and on completion plays and starts
    /// the slider and end-watch coroutines; playback errors are only logged.
    /// </summary>
    private void PlayVideoFromURL(string videoUrl)
    {
        VideoPlayer videoPlayer = GetComponent<VideoPlayer>();
        Debug.Log("Iniciando reprodução do vídeo diretamente do link: " + videoUrl);
        videoPlayer.source = VideoSource.Url;
        videoPlayer.url = videoUrl;
        videoPlayer.Prepare();
        videoPlayer.prepareCompleted += (vp) =>
        {
            Debug.Log("Vídeo preparado. Reproduzindo...");
            vp.Play();
            StartCoroutine(setvideoTime());
            StartCoroutine(checkEnd());

        };
        videoPlayer.errorReceived += (vp, message) =>
        {
            Debug.LogError("Erro ao reproduzir o vídeo: " + message);
        };
    }

    IEnumerator DownloadAndPlayVideo(string videoUrl)
    {
        // Every call reuses tempVideo.mp4 in the temporary cache, overwriting any earlier
        // download.
        string tempFilePath = Path.Combine(Application.temporaryCachePath, "tempVideo.mp4");

        using (UnityWebRequest www = UnityWebRequest.Get(videoUrl))
        {
            www.downloadHandler = new DownloadHandlerFile(tempFilePath);
            Debug.Log("Iniciando download: " + videoUrl);
            yield return www.SendWebRequest();

            if (www.isHttpError || www.isNetworkError)
            {
                Debug.LogError("Erro ao baixar o vídeo: " + www.error);
                // On failure it logs and stops without playing anything.
                yield break;
            }

            Debug.Log("Vídeo baixado com sucesso: " + tempFilePath);
            PlayVideo(tempFilePath);
        }
    }

    /// <summary>
    /// Converts the local path to a file URI; source is not set here, and VideoPlayer reads url
    /// only when source is Url.
    /// </summary>
    private void PlayVideo(string filePath)
    {
        VideoPlayer videoPlayer = GetComponent<VideoPlayer>();
        videoPlayer.url = new System.Uri(filePath).AbsoluteUri;
        videoPlayer.Prepare();

        videoPlayer.prepareCompleted += (vp) =>
        {
            Debug.Log("Vídeo preparado. Reproduzindo...");
            vp.Play();
            StartCoroutine(setvideoTime());
            StartCoroutine(checkEnd());
        };

        videoPlayer.errorReceived += (vp, message) =>
        {
            Debug.LogError("Erro no VideoPlayer: " + message);
        };
    }
}

/// <summary>
/// Only files[].link is mapped; JsonUtility ignores the other fields in the response.
/// </summary>
[System.Serializable]
public class VimeoResponse
{
    public VimeoFile[] files;
}

[System.Serializable]
public class VimeoFile
{
    public string link;
}
