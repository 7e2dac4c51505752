/*
 * Builds and runs the lesson menu. secondStart waits for ReadingFile, then drives APIMenu through
 * login, course listing and per-course lesson listing. It converts the parsed replies in classes
 * into classInfos and fills the scroll content with ClassControl cards for the first course.
 * ChangeCourse swaps the cards for another course with wrap-around, and EnterClass passes the
 * chosen lesson to the next scene through PlayerPrefs. allowedCourses, allowedClasses,
 * coursesName, classes and classInfos are matched by index, so they must be filled in the same
 * order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using TMPro;
using System.IO;

public class MenuController : MonoBehaviour {

	[Serializable]
	public class ColorGroup{
		public Color clara, escura;
		public Color contrastColor;
	}

	public List<ColorGroup> colorsGroup;
	public int indexColor;
	/// <summary>
	/// Returns the next color group and advances a wrapping cursor: with three groups and
	/// indexColor 2 it returns group 2 and resets to 0. An empty list throws.
	/// </summary>
	public ColorGroup GetColor(){
		ColorGroup ret = colorsGroup[indexColor];
		indexColor++;
		if(indexColor >= colorsGroup.Count){
			indexColor = 0;
		}
		return ret;
	}

	bool canChange = true;
	public static MenuController instance;
	Animator canvasAnime;

	public int nbrsClasses;
	public GameObject prefabClass;

	/// <summary>
	/// Filled by APIMenu.listClasses with one entry per course, in allowedCourses order; set to
	/// null once classInfos is built.
	/// </summary>
	public List<APIMenu.Classes> classes = new List<APIMenu.Classes>();
	[SerializeField]
	public List<GlobalClasses.ClassInfo> classInfos = new List<GlobalClasses.ClassInfo>();
	APIMenu apiMenu;
	public List<string> allowedCourses = new List<string>();
    public List<string> coursesName = new List<string>();
	public List<int> allowedClasses = new List<int>();


	public static Sprite loadsprite;
	public Text nomeCurso;
	int actualCourse;

    List<GameObject> classPrefabObjs = new List<GameObject>();

	GameObject scrollObj;
	Transform alligner;
	public bool listedCourses;
    bool cancelLoad;

    /// <summary>
    /// Lesson count per course, parallel to classInfos; PreencherCursos uses it to size the card
    /// list.
    /// </summary>
    List<int> QuantidadeAulas = new List<int>();
    void Awake(){
		instance = this;
		loadsprite = Resources.Load<Sprite>("Load");

    }
	// Use this for initialization
	void Start () {
		nomeCurso = GameObject.Find("txtClass").GetComponent<Text>();
		canvasAnime = GameObject.Find("ControlAnime").GetComponent<Animator>();
		apiMenu = GetComponent<APIMenu>();
		alligner = GameObject.Find("Content Aulas").transform;
        // Both coroutines start in the same frame, so file deletion runs alongside the loading
        // sequence.
        StartCoroutine(CheckNDeleteFiles());
        StartCoroutine(secondStart());
	}

    IEnumerator CheckNDeleteFiles()
    {
        // Deletes every file directly in persistentDataPath, one per frame.
        string[] filePaths = Directory.GetFiles(Application.persistentDataPath);
        foreach(string toDelete in filePaths)
        {
            File.Delete(toDelete);
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator secondStart()
	{
		GameObject objleft = GameObject.Find("Left");
		GameObject objRight = GameObject.Find("Right");
		// The arrows stay hidden until more than one course is known.
		objleft.SetActive(false);
		objRight.SetActive(false);
		yield return new WaitForEndOfFrame();
		while (!ReadingFile.instance.canGo)
		{

			yield return new WaitForEndOfFrame();

		}
		// Login finishes first so the token exists before the listing requests send it.
		yield return StartCoroutine(apiMenu.LogarAluno());
		yield return StartCoroutine(apiMenu.listCourses(ReadingFile.idmatricula, ReadingFile.banco));
		while (!listedCourses)
		{
			yield return new WaitForFixedUpdate();
		}
		for (int i = 0; i < allowedCourses.Count; i++)
		{
            // Courses 41 and 42 are listed with a count of 99 instead of their attendance count.
            if (allowedCourses[i] == "41" || allowedCourses[i] == "42"){   //Aulas EXTRAS
                Debug.Log("ID Curso :" + allowedCourses[i]);
                yield return StartCoroutine(apiMenu.listClasses(allowedCourses[i], "99"));

            }else{
                yield return StartCoroutine(apiMenu.listClasses(allowedCourses[i], allowedClasses[i].ToString()));

            }

            // The caches are saved after every course, not only at the end.
            apiMenu.FinishedLoading();
		}

		for (int b = 0; b < allowedCourses.Count; b++)
		{
			GlobalClasses.ClassInfo newClassInfo = new GlobalClasses.ClassInfo();
			newClassInfo.idCurso = allowedCourses[b];
			newClassInfo.nomeCurso = coursesName[b];
			newClassInfo.infos = new List<GlobalClasses.ClassDetailedInfo>();
            // The bound allows for classes having fewer entries than courses. Only lessons whose
            // idcourses matches the course are kept, which drops the placeholder with course id 0.
            for (int i = 0; i < (classes.Count > b ? classes[b].response.Count : 0); i++)
			{
				if (newClassInfo.idCurso == classes[b].response[i].idcourses.ToString())
				{
					GlobalClasses.ClassDetailedInfo newClass = new GlobalClasses.ClassDetailedInfo();
					newClass.description = classes[b].response[i].description;
					newClass.disabled = classes[b].response[i].disabled;
					newClass.idclasses = classes[b].response[i].idclasses;
					newClass.idcourses = classes[b].response[i].idcourses;
					newClass.name = classes[b].response[i].name;
					newClass.ordem = classes[b].response[i].ordem;
					newClass.viewed = classes[b].response[i].viewed;
                    newClass.sprites = classes[b].response[i].sprites;
                    newClass.demo = classes[b].response[i].demo;

                    newClassInfo.infos.Add(newClass);
				}
			}
			classInfos.Add(newClassInfo);
            QuantidadeAulas.Add(classInfos[b].infos.Count);
            yield return new WaitForEndOfFrame();
        }
		// The raw replies are not used again once converted.
		classes = null;
		if (classInfos.Count > 0)
			Debug.Log(classInfos[classInfos.Count - 1].idCurso);
		yield return new WaitForEndOfFrame();
		if (allowedCourses.Count == 0)
		{
			nomeCurso.text = "No courses available!";

            foreach (GameObject delete in classPrefabObjs)
            {
                Destroy(delete);
            }

		}
		else
		{
            //preenche items
            StartCoroutine(PreencherCursos(0));
   
            nomeCurso.text = classInfos[0].nomeCurso;
			actualCourse = 0;
            // From here on the course names are read from classInfos.
            coursesName = null;

			scrollObj = GameObject.Find("Scroll");
		}
		yield return new WaitForEndOfFrame();
		if (allowedCourses.Count > 1)
		{
			objleft.SetActive(true);
			objRight.SetActive(true);
		}
		yield return new WaitForEndOfFrame();
		// The intro animation starts only after the first course's cards have been scheduled.
		canvasAnime.SetBool("start", true);

		if (classInfos.Count > 0)
			Debug.Log(classInfos[0].infos.Count);


	}

	/// <summary>
	/// Blocks Scroll for 0.1 s of real time after each toggle.
	/// </summary>
	IEnumerator waitToClickAgain(){
		canChange = false;
		yield return new WaitForSecondsRealtime(0.1f);
		canChange = true;
	}
    
    /// <summary>
    /// Stores the lesson name, description and id in PlayerPrefs, which persist across the
    /// single-mode load of build scene 1.
    /// </summary>
    public void EnterClass(GlobalClasses.ClassDetailedInfo ClassTogo)
    {
        PlayerPrefs.SetString("NomeAula", ClassTogo.name);
        PlayerPrefs.SetString("Desc", ClassTogo.description);
        PlayerPrefs.SetInt("idClass", ClassTogo.idclasses);
        SceneManager.LoadSceneAsync(1, LoadSceneMode.Single);
    }

    /// <summary>
    /// Clears persistentDataPath, then stores the id and loads scene 1 like EnterClass, without
    /// name or description.
    /// </summary>
    IEnumerator ExcludeExistingVideos(int idClass)
    {
        string[] filePaths = Directory.GetFiles(Application.persistentDataPath + "/");
        foreach (var filePath in filePaths)
            File.Delete(filePath);
        yield return new WaitForEndOfFrame();
        PlayerPrefs.SetInt("idClass", idClass);
        SceneManager.LoadSceneAsync(1, LoadSceneMode.Single);
    }

	public void Scroll(){
		if (canChange){
			bool d = canvasAnime.GetBool("downScroll");
			canvasAnime.SetBool("downScroll", !d);
			StartCoroutine(waitToClickAgain());
		}
	}
    bool changingCourse;
	public void ChangeCourse(int add){
        StartCoroutine(changeCourse(add));
    }
    Coroutine routineLoading;
    /// <summary>
    /// Calls are ignored while a change is in progress. The index wraps: with 3 courses, moving +1
    /// from 2 goes to 0 and -1 from 0 goes to 2.
    /// </summary>
    IEnumerator changeCourse(int add)
    {
        if (!changingCourse)
        {
            changingCourse = true;
            int newcourse = actualCourse + add;
            if (newcourse <= (classInfos.Count - 1) && newcourse >= 0)
            {
                nomeCurso.text = classInfos[newcourse].nomeCurso;
            }
            else if (newcourse < 0)
            {
                newcourse = classInfos.Count - 1;
                nomeCurso.text = classInfos[newcourse].nomeCurso;
            }
            else
            {
                newcourse = 0;
                nomeCurso.text = classInfos[newcourse].nomeCurso;
            }
            yield return new WaitForEndOfFrame();

            //Exclui Itens
            foreach (GameObject delete in classPrefabObjs)
            {
                Destroy(delete);
            }
            // Emptying the list after destroying lets PreencherCursos start appending from zero.
            classPrefabObjs.Clear();

            if(routineLoading != null)
            {
                StopCoroutine(routineLoading);
            }

            // PreencherCursos creates all cards before its first yield; waiting on it means
            // actualCourse changes only after the new cards exist.
            yield return routineLoading = StartCoroutine(PreencherCursos(newcourse));
            yield return new WaitForEndOfFrame();

            actualCourse = newcourse;

            changingCourse = false;
        }
	}

    public IEnumerator PreencherCursos(int ICurso)
    {
        // At least 20 cards are made: 12 lessons yield 20 cards, the last 8 showing fallback text,
        // while 25 lessons yield 25.
        int quantas = QuantidadeAulas[ICurso] < 20 ? 20 : QuantidadeAulas[ICurso];
        for (int i = 0; i < quantas; i++)
        {
            classPrefabObjs.Add(Instantiate(prefabClass, alligner));
            classPrefabObjs[classPrefabObjs.Count - 1].GetComponent<ClassControl>().SetInformation(classInfos[ICurso], i);
        }

        routineLoading = null;
        yield return new WaitForEndOfFrame();
    }

    public void ExitApplication(){
        Debug.Log("Sair");
        Application.Quit();
    }
}
