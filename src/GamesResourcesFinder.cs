/*
 * Downloads a game's images (.png) and sounds (.wav) from the server's zoeGamesResources folder
 * into caches keyed by name, and gives videos back as URLs. Each AddObjNDownload appends to
 * archives and starts a coroutine over a copy of the whole list, skipping names already cached. A
 * counter of running downloads lets gameReady turn true only when the last one finishes. Start
 * begins the first download at the end of its first frame. EndGame stops downloads and can clear
 * the caches and destroy the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamesResourcesFinder : MonoBehaviour
{
    public static GamesResourcesFinder instance;

    [Serializable]
    public class ArchiveDownload
    {
        public string resource;
        public bool isImg;
    }

    //Arquivos do jogo baixados no primeiro download
    public List<ArchiveDownload> archives = new List<ArchiveDownload>();
    public bool gameReady;

    Dictionary<string, Sprite> images = new Dictionary<string, Sprite>();
    Dictionary<string, AudioClip> audios = new Dictionary<string, AudioClip>();
    bool firstDownloadCalled;
    int downloading;

    void Awake()
    {
        instance = this;
    }

    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        CallFirstDownload();
    }

    string UrlOf(string resource, string ext)
    {
        return "http://" + ReadingFile.iploc + "/zoeGamesResources/" + resource + ext;
    }

    public void AddObjectsOnFirstDownload(List<ArchiveDownload> toAdd)
    {
        archives.AddRange(toAdd);
    }

    public void CallFirstDownload()
    {
        // Only the first call starts a download; later calls return at once. Items passed to
        // AddObjectsOnFirstDownload are fetched by that first download only if they were added
        // before it starts.
        if (firstDownloadCalled) { return; }
        firstDownloadCalled = true;
        AddObjNDownload(new List<ArchiveDownload>());
    }

    public void AddObjNDownload(List<ArchiveDownload> toAdd)
    {
        archives.AddRange(toAdd);
        gameReady = false;
        downloading++;
        // The coroutine walks a copy, so archives can grow during its yields without breaking the
        // foreach.
        StartCoroutine(DownloadAll(new List<ArchiveDownload>(archives)));
    }

    IEnumerator DownloadAll(List<ArchiveDownload> toDownload)
    {
        foreach (ArchiveDownload archive in toDownload)
        {
            // The cache is checked before the yield, so two overlapping downloads can fetch the
            // same name; the indexer assignment then just overwrites it.
            if (archive.isImg && !images.ContainsKey(archive.resource))
            {
                using (WWW www = new WWW(UrlOf(archive.resource, ".png")))
                {
                    yield return www;
                    Sprite spr = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
                    spr.name = archive.resource;
                    images[archive.resource] = spr;
                }
            }
            else if (!archive.isImg && !audios.ContainsKey(archive.resource))
            {
                using (WWW www = new WWW(UrlOf(archive.resource, ".wav")))
                {
                    yield return www;
                    AudioClip clip = www.GetAudioClip();
                    clip.name = archive.resource;
                    audios[archive.resource] = clip;
                }
            }
        }
        downloading--;
        // With two downloads running, the counter is 2: the first to finish leaves 1 and gameReady
        // false, and the second leaves 0 and gameReady true.
        gameReady = downloading == 0;
    }

    /// <summary>
    /// Returns null for a name that has not been downloaded; AskForAudio behaves the same way.
    /// </summary>
    public Sprite AskForImage(string resource)
    {
        Sprite spr;
        images.TryGetValue(resource, out spr);
        return spr;
    }

    public AudioClip AskForAudio(string resource)
    {
        AudioClip clip;
        audios.TryGetValue(resource, out clip);
        return clip;
    }

    public string AskForVideo(string resource)
    {
        return UrlOf(resource, ".mp4");
    }

    public IEnumerator EndGame(bool clearResources, bool destroyGame)
    {
        // Stops the download coroutines and clears gameReady before the caches are cleared or the
        // object is destroyed at the end of the frame.
        StopAllCoroutines();
        gameReady = false;
        if (clearResources)
        {
            images.Clear();
            audios.Clear();
        }
        yield return new WaitForEndOfFrame();
        if (destroyGame)
        {
            Destroy(gameObject);
        }
    }
}
