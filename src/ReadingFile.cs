/*
 * Keeps one persistent instance that, on Awake, reads a semicolon-separated login file into static
 * fields shared across scenes and builds the API base address. Start, which runs after Awake,
 * shows an error text when that read did not complete. It also loads PNG files into textures.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ReadingFile : MonoBehaviour
{
    public static ReadingFile instance;

    public static string route;
    public static string iploc;
    public static string banco;
    public static string idmatricula;
    public static string senha;
    public static string idUnit;

    //Caminho do arquivo de login (<banco>.dbo.;<usuario>;<senha>;<servidor>;<idunit>;<tipo>)
    public string filePath;
    public string masterUser;
    public int userType;
    public bool canGo;
    public int micChosen;

    void Awake()
    {
        // A copy arriving with a later scene destroys itself, so the first instance and its values
        // stay.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        ReadFile();
    }

    void Start()
    {
        GameObject txtError = GameObject.Find("txtError");
        if (!canGo && txtError != null)
        {
            txtError.GetComponent<Text>().text = "Login file not found";
        }
    }

    void ReadFile()
    {
        if (!File.Exists(filePath))
        {
            Debug.LogError("Login file not found: " + filePath);
            return;
        }
        // Fewer than six fields makes the indexing throw, and a non-numeric sixth field makes
        // int.Parse throw.
        string[] dados = File.ReadAllText(filePath).Trim().Split(';');
        banco = dados[0];
        idmatricula = dados[1];
        senha = dados[2];
        iploc = dados[3];
        idUnit = dados[4];
        userType = int.Parse(dados[5]);
        //Sem porta, a API fica na 3337 e os arquivos na 80 do mesmo servidor
        route = "http://" + (iploc.Contains(":") ? iploc : iploc + ":3337");
        canGo = true;
    }

    public int CheckMicro()
    {
        return micChosen;
    }

    public static Texture2D LoadPNG(string filePath)
    {
        if (!File.Exists(filePath))
        {
            return null;
        }
        // LoadImage resizes the 2x2 texture to the PNG's own size.
        Texture2D tex = new Texture2D(2, 2);
        tex.LoadImage(File.ReadAllBytes(filePath));
        return tex;
    }
}
