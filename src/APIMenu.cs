/*
 * Fetches course and lesson listings from a web API for the menu and feeds them into
 * MenuController's lists, caching lesson JSON on disk through CacheController. Awake decides
 * whether the on-disk caches may be reused, and GetRoute then waits for ReadingFile and copies its
 * base route. Every request coroutine spins until gotRoute is set. LogarAluno saves a token in
 * PlayerPrefs that the GET requests send as a header. listCourses awaits aulasLiberadas once per
 * course, and MenuController then runs listClasses per course. Failed GETs wait one second and
 * rerun themselves until they succeed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class APIMenu : MonoBehaviour
{
    /// <summary>
    /// Default base address; GetRoute replaces it with ReadingFile.route, and every request waits
    /// for that through gotRoute.
    /// </summary>
    private string route = "content.example";

    //variavel que define se é lição de casa 
    public bool LicaoDeCasa = true;

    //Lists to store classes information
    public List<ClassContents> classesStorage = new List<ClassContents>();
    /// <summary>
    /// Both lists are read from disk in VerifyCaches and written back in FinishedLoading;
    /// classesStorage entries are matched by idClass together with isHomework.
    /// </summary>
    public List<ClassContents> coursesStorage = new List<ClassContents>();

    /// <summary>
    /// Set once GetRoute has copied the route; every request coroutine polls it each frame before
    /// building a URL.
    /// </summary>
    private bool gotRoute;
    /// <summary>
    /// Static copy of LicaoDeCasa taken in Awake; later changes to the instance field are not
    /// mirrored here.
    /// </summary>
    public static bool licaodecasa;


    private CacheController cc;
    /// <summary>
    /// True when the stored app version differs or was never saved; while true, VerifyCaches skips
    /// the disk caches, and FinishedLoading clears it after saving.
    /// </summary>
    public bool fullSync;

    IEnumerator GetRoute()
    {
        yield return new WaitForEndOfFrame();

        // Polls ReadingFile's canGo each frame; the route is copied only once that flag is true,
        // and gotRoute is raised one frame after the copy.
        while (!ReadingFile.instance.canGo)
        {
            yield return new WaitForEndOfFrame();
        }

        route = ReadingFile.route;
        yield return new WaitForEndOfFrame();
        gotRoute = true;
    }
    private void Awake()
    {
        // cc must be fetched before VerifyCaches below, which calls HasFile and LoadCache on it.
        cc = GetComponent<CacheController>();
        licaodecasa = LicaoDeCasa;

        //VERIFY IF CURRENT VERSION DIFFERS FROM OLDER ONE, IF YES, RESYNC!
        if (PlayerPrefs.HasKey("CurrentVersion"))
        {
            // A missing or different stored version forces a full sync, and the current version is
            // saved at once, so only the first launch after a version change triggers it from
            // here.
            if (PlayerPrefs.GetString("CurrentVersion") != Application.version)
            {
                Debug.Log("Has to resync");
                fullSync = true;
                PlayerPrefs.SetString("CurrentVersion", Application.version);
            }
        }
        else
        {
            Debug.Log("Has to resync");
            fullSync = true;
            PlayerPrefs.SetString("CurrentVersion", Application.version);
        }

        // Runs after fullSync is decided, so a version change skips loading the old cache files.
        VerifyCaches();
        StartCoroutine(GetRoute());
        
    }

    /// <summary>
    /// Loads one course's lesson list, from classesStorage when a matching cached JSON exists or
    /// else from the API. Each completed call appends exactly one parsed Classes to
    /// MenuController.classes, which MenuController relies on to pair replies with courses by
    /// index. qntdChamadas goes into the URL as text.
    /// </summary>
    public IEnumerator listClasses(string idCurso, string qntdChamadas)
    {
        ClassContents thisClass = new ClassContents();
        thisClass.idClass = idCurso;
        thisClass.isHomework = LicaoDeCasa;
        bool useCache = false;
        
        // If several cached entries match, the last one wins because each match overwrites
        // contentJson.
        for (int i = 0; i < classesStorage.Count; i++)
        {
            if (classesStorage[i].idClass == idCurso && classesStorage[i].isHomework == LicaoDeCasa){
                thisClass.contentJson = classesStorage[i].contentJson;
                useCache = true;
            }
        }
        
        while (!gotRoute)
        {
            yield return new WaitForEndOfFrame();
        }
        // When masterUser equals the fixed key below, the endpoint variant ending in All is used
        // instead.
        string toAccess = "getClassEnByCourse";

        if(ReadingFile.instance.masterUser == "MASTER_USER_KEY")
        {
            toAccess = "getClassEnByCourseAll";
            Debug.Log(qntdChamadas);
        }

        if (!useCache)
        {
            // Example: with idCurso "5", qntdChamadas "3" and LicaoDeCasa true the URL is
            // route/api/classes/getClassEnByCourse/5/3/1.
            using (UnityWebRequest www = UnityWebRequest.Get(route + "/api/classes/" + toAccess + "/" + idCurso + "/" + qntdChamadas + "/" + (LicaoDeCasa == true ? 1 : 0)))
            {
                www.downloadHandler = new DownloadHandlerBuffer();
                string token = PlayerPrefs.GetString("token");
                // Sends the token that LogarAluno saved in PlayerPrefs.
                www.SetRequestHeader("token", Uri.EscapeUriString(token));
                yield return www.SendWebRequest();

                if (www.isNetworkError || www.isHttpError)
                {
                    // On failure it waits one real-time second and runs the whole call again,
                    // waiting for it; this repeats while requests keep failing, and only the
                    // successful pass adds to the lists.
                    Debug.LogError(www.error);
                    yield return new WaitForSecondsRealtime(1f);
                    yield return StartCoroutine(listClasses(idCurso, qntdChamadas));
                }
                else
                {
                    string myjson = www.downloadHandler.text;

                    // The raw JSON is kept on thisClass so a later cached run can replay it
                    // without a request.
                    thisClass.contentJson = myjson;
                    Debug.Log(myjson);
                    Classes returnData = JsonUtility.FromJson<Classes>(myjson);
                    // An empty reply gets one disabled placeholder lesson with course id 0, so the
                    // list is never empty past this point.
                    if (returnData.response.Count <= 0)
                    {
                        responseClass topass = new responseClass();
                        topass.description = "No Class";
                        topass.disabled = 1;
                        topass.idclasses = 0;
                        topass.idcourses = 0;
                        topass.name = "No class";
                        topass.ordem = 0;
                        topass.viewed = 0;
                        topass.sprites = 0;
                        topass.demo = 0;
                        returnData.response.Add(topass);
                    }
                    // For userType 2, lessons with demo 1 are moved to the end in their original
                    // order: [A demo, B, C demo] becomes [B, A, C]. RemoveAll matches by
                    // reference, which works because toAdd holds the same objects.
                    if (ReadingFile.instance.userType == 2)
                    {
                        List<responseClass> toAdd = new List<responseClass>();
                        for (int i = 0; i < returnData.response.Count; i++)
                        {
                            if (returnData.response[i].demo == 1)
                            {
                                toAdd.Add(returnData.response[i]);
                            }
                        }
                        returnData.response.RemoveAll(toAdd.Contains);
                        returnData.response.AddRange(toAdd.ToArray());
                    }
                    MenuController.instance.classes.Add(returnData);
                    // Only freshly downloaded lessons are stored for caching; the cached branch
                    // below does not add its entry again.
                    classesStorage.Add(thisClass);
                    Debug.Log("Added " + thisClass.ToString());
                }
            }
        }else{
            // The cached path applies the same placeholder and demo reordering to the stored JSON,
            // so both paths yield the same list.
            string myjson = thisClass.contentJson;
			Debug.Log(myjson);
			Classes returnData = JsonUtility.FromJson<Classes>(myjson);
            if (returnData.response.Count <= 0)
            {
                responseClass topass = new responseClass();
                topass.description = "No Class";
                topass.disabled = 1;
                topass.idclasses = 0;
                topass.idcourses = 0;
                topass.name = "No class";
                topass.ordem = 0;
                topass.viewed = 0;
                topass.sprites = 0;
                topass.demo = 0;
                returnData.response.Add(topass);
            }

            if (ReadingFile.instance.userType == 2)
            {
                List<responseClass> toAdd = new List<responseClass>();
                for (int i = 0; i < returnData.response.Count; i++)
                {
                    if (returnData.response[i].demo == 1)
                    {
                        toAdd.Add(returnData.response[i]);
                    }
                }
                returnData.response.RemoveAll(toAdd.Contains);
                returnData.response.AddRange(toAdd.ToArray());
            }
			MenuController.instance.classes.Add(returnData);
        }
        
    }
    /// <summary>
    /// Asks the API how many lessons a student may open in one course. It appends the course id,
    /// that count and the course name to MenuController's three lists together, which keeps them
    /// index-aligned. The course id is wrapped in parentheses inside the URL path.
    /// </summary>
    public IEnumerator aulasLiberadas(string idaluno, string idcurso, string banco, string nomeCurso)
    {
        while (!gotRoute)
        {
            yield return new WaitForEndOfFrame();
        }
        using (UnityWebRequest www = UnityWebRequest.Get(route + "/api/classes/getQtdeChamadas/" + idaluno + "/(" + idcurso + ")/" + banco))
        {
            www.downloadHandler = new DownloadHandlerBuffer();
            string token = PlayerPrefs.GetString("token");
            www.SetRequestHeader("token", Uri.EscapeUriString(token));
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.LogError(www.error);
                yield return new WaitForSecondsRealtime(1f);
                yield return StartCoroutine(aulasLiberadas(idaluno, idcurso, banco, nomeCurso));
            }
            else
            {
                string myjson = www.downloadHandler.text;
                // Flattens a doubly nested array, which JsonUtility cannot parse:
                // {"response":[[{...}]]} becomes {"response":[{...}]}.
                myjson = myjson.Replace(":[[{", ":[{");
                myjson = myjson.Replace("}]]}", "}]}");
                AulasLiberadas returnData = JsonUtility.FromJson<AulasLiberadas>(myjson);
                MenuController mn = MenuController.instance;
                // An empty response counts as 0 attendances.
                int presencas = returnData.response.Length > 0 ? returnData.response[0].qtde_presencas : 0;

                mn.allowedCourses.Add(idcurso);
                // Only userType 0 is limited by the attendance count; for example userType 1
                // always gets 100.
                mn.allowedClasses.Add(ReadingFile.instance.userType == 0 ? presencas : 100);
                Debug.Log("Quantidade de chamadas: " + presencas);
                mn.coursesName.Add(nomeCurso);
            }
        }
    }

	/// <summary>
	/// Chooses the endpoint by userType: any value above 0 gets the full robot course list, and 0
	/// gets only the student's courses. Each parsed course is then passed to aulasLiberadas, which
	/// uses ReadingFile.idmatricula and ReadingFile.banco rather than these parameters.
	/// listedCourses is raised for MenuController when the loop ends.
	/// </summary>
	public IEnumerator listCourses(string idAluno, string banco)
	{
		while (!gotRoute)
		{
			yield return new WaitForEndOfFrame();
		}
        string directory = route + "/api/courses/";
        if(ReadingFile.instance.userType > 0)
        {
            directory += "getRobotCourses";
        }else{
            directory += "getRobotCourseByStudent/" + idAluno + "/" + banco;
        }
		using (UnityWebRequest www = UnityWebRequest.Get(directory))
		{
			www.downloadHandler = new DownloadHandlerBuffer();
			string token = PlayerPrefs.GetString("token");
			www.SetRequestHeader("token", Uri.EscapeUriString(token));
			yield return www.SendWebRequest();

			if (www.isNetworkError || www.isHttpError)
			{
				Debug.LogError(www.error);
				yield return new WaitForSecondsRealtime(1f);
				yield return StartCoroutine(listCourses(idAluno, banco));
			}
			else
			{
				string myjson = www.downloadHandler.text;
				myjson = myjson.Replace(":[[{", ":[{");
				myjson = myjson.Replace("}]]}", "}]}");
				Courses coursesResult = JsonUtility.FromJson<Courses>(myjson);
                
                // Unless masterUser equals the fixed key, an extra course with IDCurso 41 and the
                // name Aulas Extras is appended to the parsed list.
                if(ReadingFile.instance.masterUser != "MASTER_USER_KEY"){
                    
                    responseCourses courseE = new responseCourses();
                    courseE.IDCurso = 41;
                    courseE.NomeVersao = "Aulas Extras";
                    coursesResult.response.Add(courseE);
                }

                // A status other than 200 in the body is handled like a network error: wait one
                // second and request again.
                if (coursesResult.status == 200)
				{

					for (int i = 0; i < coursesResult.response.Count; i++)
					{
						// Each call is awaited in turn, so allowedCourses, allowedClasses and
						// coursesName end up in the same order as this response.
						yield return StartCoroutine(aulasLiberadas(ReadingFile.idmatricula, coursesResult.response[i].IDCurso.ToString(), ReadingFile.banco, coursesResult.response[i].NomeVersao));
					}
					MenuController.instance.listedCourses = true;
				}
				else
				{
					yield return new WaitForSecondsRealtime(1f);
					yield return StartCoroutine(listCourses(idAluno, banco));
				}
			}
		}
	}

	/// <summary>
	/// Posts the stored credentials as a form with type 4 and, when the body reports status 200,
	/// saves the returned token for later request headers. A failed request is only logged and a
	/// different status is ignored; this method does not retry.
	/// </summary>
	public IEnumerator LogarAluno(){
		while (!gotRoute)
		{
			yield return new WaitForEndOfFrame();
		}
		WWWForm form = new WWWForm();
		form.AddField("type", 4);
		form.AddField("password", ReadingFile.senha);
		form.AddField("login", ReadingFile.idmatricula);
		form.AddField("db", ReadingFile.banco);
		using (UnityWebRequest www = UnityWebRequest.Post(route + "/api/users/authUser", form))
		{
			www.downloadHandler = new DownloadHandlerBuffer();

			yield return www.SendWebRequest();

			if (www.isNetworkError || www.isHttpError)
			{
				Debug.Log(www.error);
			}
			else
			{
				string myjson = www.downloadHandler.text;
				// Same nested-array flattening as in the GET handlers, matched here without the
				// leading colon and trailing brace.
				myjson = myjson.Replace("[[{", "[{");
				myjson = myjson.Replace("}]]", "}]");
				UserDetails registerInfo = JsonUtility.FromJson<UserDetails>(myjson);
				if (registerInfo.status == 200)
				{
                    PlayerPrefs.SetString("token", registerInfo.token);
				}
			}
		}
	}

    public void UpdateClasses()
    {
    }

    /// <summary>
    /// Replaces each storage list with its saved cache file only if that file exists, and does
    /// nothing during a full sync.
    /// </summary>
    public void VerifyCaches()
    {
        if (!fullSync)
        {
            if (cc.HasFile("ClassLists.txt")) { classesStorage = cc.LoadCache("ClassLists.txt"); }
            if (cc.HasFile("CoursesList.txt")) { coursesStorage = cc.LoadCache("CoursesList.txt"); }
        }
    }

    /// <summary>
    /// Writes both storage lists to their cache files and ends any full sync. MenuController calls
    /// it after each course's lessons load.
    /// </summary>
    public void FinishedLoading()
    {
        cc.SaveCache(classesStorage, "ClassLists.txt");
        cc.SaveCache(coursesStorage, "CoursesList.txt");
        if (fullSync)
        {
            fullSync = false;
        }
    }

	/// <summary>
	/// Data classes read by JsonUtility; field names must match the JSON keys exactly, including
	/// case.
	/// </summary>
	[Serializable]
	public class UserDetails
	{
		public int status;
		public string token;
		public Response[] response;

	}
	[Serializable]
	public class Response
	{
		public int IDMatricula;
		public string Nome;

	}

	[Serializable]
	public class Classes
	{
		public int status;
		public List<responseClass> response = new List<responseClass>();
	}
	[Serializable]
	public class responseClass
	{
		public int idclasses;
		public int idcourses;
		public int disabled;
		public int ordem;
		public int viewed;
        public int sprites;
        public int demo;

		public string name;
		public string description;


	}

	[Serializable]
	public class Courses
	{
		public int status;
		public List<responseCourses> response = new List<responseCourses>();
	}
	[Serializable]
	public class responseCourses
	{
		public int IDCurso;
		public string NomeVersao;

	}

	/// <summary>
	/// Parsed from the flattened getQtdeChamadas reply; only qtde_presencas of the first element is
	/// read.
	/// </summary>
	[Serializable]
	public class AulasLiberadas
	{
		public int status;
		public responseLiberadas[] response;

	}
	[Serializable]
	public class responseLiberadas
	{
		public int qtde_presencas;
		public int IDCurso;
	}
}
