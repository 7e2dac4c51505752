using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using UnityEngine.Networking;
using UnityEngine.UI;

public class WriteFile : MonoBehaviour
{
    /// <summary>
    /// Recomputed on each access, with Path.Combine supplying each platform's separator.
    /// </summary>
    string filePath { get { return System.IO.Path.Combine(Application.persistentDataPath, "login", "login.txt"); } }

    public AudioClip audioLoaded;
    public UnityEngine.Video.VideoClip videoLoaded;

    public bool checkFile()
    {
        if (!File.Exists(filePath))
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Throws if the scene has no object named txtError carrying a Text.
    /// </summary>
    public void Error(string error)
    {
        GameObject.Find("txtError").GetComponent<Text>().text = error;
    }

    /// <summary>
    /// Does nothing if the file is absent, but throws if the login folder itself is missing.
    /// </summary>
    public void DeleteFile()
    {
        File.Delete(filePath);
    }

    /// <summary>
    /// Creates the login folder first because WriteAllText fails on a missing directory, then
    /// overwrites the file with one semicolon-separated line. Example: R, u, p, i, 3, 0 gives
    /// R.dbo.;u;p;i;3;0.
    /// </summary>
    public void CreateFile(string usuario, string senha, string reference, string iplocal, string idunit, string userType)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(filePath));
        File.WriteAllText(filePath, reference + ".dbo." + ";" + usuario + ";" + senha + ";" + iplocal + ";" + idunit + ";" + userType);
    }

    public void CreateAudio(AudioClip clip)
    {
        SavWav.Save("tempAudio", clip);
    }

    public void GetAudioClip()
    {
        // Reads the tempAudio.wav name that loadAudio defaults to.
        StartCoroutine(loadAudio("tempAudio.wav"));
    }

    public IEnumerator loadAudio(string NomeArquivo = "tempAudio.wav")
    {
        WWW request = getAudioFile("file://" + Application.persistentDataPath + "/" + NomeArquivo);
        yield return request;
        audioLoaded = (request.GetAudioClip());
        audioLoaded.name = NomeArquivo;
    }

    public WWW getAudioFile(string path)
    {
        return new WWW(path);
    }

    public IEnumerator loadVideo(string NomeArquivo)
    {
        WWW request = getVideoFile("file://" + Application.persistentDataPath + "/" + NomeArquivo);
        yield return request;
        Debug.Log(videoLoaded.length);
        videoLoaded.name = NomeArquivo;
    }

    public WWW getVideoFile(string path)
    {
        return new WWW(path);
    }
}
