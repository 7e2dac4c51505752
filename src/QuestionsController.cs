/*
 * Builds and scores one multiple-choice question. create copies the four options, answer ids and
 * photo ids into the QuestionFix lists. It then converts HTML in the statement, extracts an
 * embedded image address and detects a "~" fill-in-the-blank statement. The Enunciado child lays
 * out the statement, and a coroutine instantiates one option prefab per non-empty option, marking
 * the one whose 1-based slot equals rightQuestion. When an option calls Answer, the result goes to
 * GeneralScript, or to AnimeControl in anime mode. The static counters grow and a sound plays, and
 * a correct blank statement is shown with the right option filled in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using static TypesClass;

public class QuestionsController : MonoBehaviour
{
	private bool teacher;
	/// <summary>
	/// Static, so the hit and total counts are shared by every question instance and carry over
	/// between questions.
	/// </summary>
	public static int QAcertos;
	public static int QTotal;
	public TypesClass.Questions question = new TypesClass.Questions(); //Current question
	public Transform allignerNoImg;
	public Transform allignerImg;
	/// <summary>
	/// create appends one entry per option slot to each list, so index i in all three lists refers
	/// to option i+1.
	/// </summary>
	private QuestionFix betterArray = new QuestionFix();
	/// <summary>
	/// Awake overwrites this, so it points at the most recently awoken question.
	/// </summary>
	public static QuestionsController instancia;

	#region variáveisEnunciado completar
	public List<string> sentences;
	bool completeSentence;
	string rightAnswerStr;
	#endregion
	public bool Answered;
	public string ipToImg;
	private int indexQuestion;
	public bool inAnime;

	void Awake()
	{
		instancia = this;
	}

	#region Logic
	public void Answer(bool rightt, int answerID)
	{
		if (!inAnime)
		{
			#region barras de progresso
			// indexQuestion is the index passed to create, so the right/wrong flag lands on the
			// matching entry of GeneralScript's question list.
			GeneralScript.instance.questions[indexQuestion].answeredRight = rightt;
			var generalscript = GeneralScript.instance;
			generalscript.addanswerdb(answerID.ToString());
			generalscript.LiberarAvanco(rightt);
			#endregion
		}
        else
            GetComponentInParent<AnimeControl>().endQuestion(answerID);

		// After three answers with two right, QAcertos is 2 and QTotal is 3.
		QAcertos += (rightt) ? (1) : (0); //Right answer count
		QTotal += 1;
		ReproduzirAudio(rightt);
		//Completar setence
		if (rightt && completeSentence)
		{
			var enunText = GetComponentInChildren<Enunciado>();
			// rightAnswerStr was stored while the options were created. For "The sky is ~ today"
			// with right option "blue", this gives "The sky is blue today". Only the first two
			// pieces are joined.
			var combinephrase = sentences[0] + rightAnswerStr + sentences[1];



			enunText.ChangeText(combinephrase);
		}
		#endregion



	}
	public void ReproduzirAudio(bool Correto)
	{
		GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Questions/" + ((Correto) ? ("res_correto") : ("res_errado")));
		GetComponent<AudioSource>().Play();
	}

	#region Create
	/// <summary>
	/// Colors It is the first as the normal color and second the dark(always the same)
	/// </summary>
	/// <param name="colors"></param>
	/// <param name="thisquestion"></param>
	/// <param name="index"></param>
	/// <param name="isAnime"></param>
	public void create(GeneralScript.GroupColors colors, TypesClass.Questions thisquestion, int index, bool isAnime = false)
	{

		//get card clara for options
		//get card escuro for botões


		if (ReadingFile.instance.userType == 1 && ReadingFile.instance.masterUser == "")
		{
			// teacher needs userType 1 and an empty masterUser; otherwise it keeps its previous
			// value, false by default.
			teacher = true;
		}

		indexQuestion = index;
		question = thisquestion;

		//Add answers and ops to a list for easy work
		#region ArrangingAnswers

		betterArray.ops.Add(question.op1);
		betterArray.ops.Add(question.op2);
		betterArray.ops.Add(question.op3);
		betterArray.ops.Add(question.op4);

		betterArray.answers.Add(question.answerid1);
		betterArray.answers.Add(question.answerid2);
		betterArray.answers.Add(question.answerid3);
		betterArray.answers.Add(question.answerid4);

		betterArray.photos.Add(question.photoId1);
		betterArray.photos.Add(question.photoId2);
		betterArray.photos.Add(question.photoId3);
		betterArray.photos.Add(question.photoId4);
		#endregion

		//Getting img from enunciado and removing html tags
		#region Text treatment
		ipToImg = "";
		// The statement is converted before the image search, so <p>, <br /> and bold/italic tags
		// are already rewritten when the image is looked for.
		question.enunciado = RemoverTagsHtml(question.enunciado);

		var TxtEnunciado = (Enunciado)GetComponentInChildren(typeof(Enunciado));

		// A changed result means the statement held an image. The first "http…" text up to a
		// double quote then becomes the statement image address.
		var enunOnlyText = GlobalClasses.ImgOnSentence(question.enunciado);

		if (enunOnlyText != question.enunciado)
		{
			ipToImg = TakeIpFromHTML(question.enunciado);
		}
		CheckSentence(enunOnlyText);
		//(dotted text war)
		if (completeSentence)
		{
			// Splitting a string that contains "~" yields at least two pieces, so sentences[1]
			// exists. For example, "2 + ~ = 4" is displayed as "2 + ____ = 4", and any text after
			// a second "~" is dropped.
			enunOnlyText = sentences[0] + "____" + sentences[1];
		}


		#endregion
		// Four layouts come from two choices: whether the statement has an image, and whether
		// question.hasmedia asks for picture options.
		if (ipToImg == "")
		{
			#region When the enunciado don't have imgs

			TxtEnunciado.NoImage(enunOnlyText, colors.clara, teacher, isAnime);
			if (!question.hasmedia)
			{
				StartCoroutine(createNoImg(colors.clara, isAnime, false));
			}
			else
			{
				StartCoroutine(CreateWithImg(colors.clara, isAnime));
			}

			#endregion
		}
		else
		{
			#region When the enunciado has imgs
			// With a statement image, non-anime mode colours the statement with the dark colour
			// while the options keep the light one.
			if (isAnime)
				TxtEnunciado.WithImage(enunOnlyText, colors.clara, ipToImg, teacher);
			else
				TxtEnunciado.WithImage(enunOnlyText, colors.escura, ipToImg, teacher);



			if (!question.hasmedia)
			{
				// Passing true shrinks every text option to 300×50 so they fit the image layout.
				StartCoroutine(createNoImg(colors.clara, isAnime, true));
			}
			else
			{
				StartCoroutine(CreateWithImg(colors.clara, isAnime));
			}

			#endregion
		}
	}




	void CheckSentence(string enunciado)
	{
		// This only sets completeSentence to true; nothing here resets it when a statement lacks
		// "~".
		if (enunciado.Contains("~"))
		{
			Debug.Log("Enunciado has ~");
			completeSentence = true;
			var frase = enunciado;
			var enunciadoInput = new List<string>();
			enunciadoInput.AddRange(frase.Split('~'));
			Debug.Log(enunciadoInput);
			sentences = enunciadoInput;
			for (int i = 0; i < enunciadoInput.Count; i++)
			{
			}
		}

	}

	/// <summary>
	/// If the sentence has a text with link imgs
	/// </summary>
	/// <param name="sent"></param>
	/// <returns></returns>
	string ImgOnSentence(string sent)
	{
		// Cuts from "<img" through the first "\" />" (the +4 covers those four characters) and
		// returns the rest with HTML converted. If the second removal throws, the first cut is
		// returned without tag conversion.
		int indexImg = sent.IndexOf("src=");
		var indexImgHtml = sent.IndexOf("<img");
		if (indexImg != -1)
		{
			ipToImg = TakeIpFromHTML(sent);
			int indexEnd = sent.IndexOf("\" />") + 4;
			var resultado = sent;
			resultado = resultado.Remove(indexImgHtml, indexEnd - indexImgHtml);

			int removeNumberBegin = sent.IndexOf("<img ");
			int removeNumberEnd = sent.IndexOf("\" />") + 4;
			try
			{
				resultado = RemoverTagsHtml(sent.Remove(removeNumberBegin, removeNumberEnd - removeNumberBegin));
			}
			catch (Exception)
			{

			}
			return resultado;
		}

		return sent;
	}
	string RemoverTagsHtml(string Texto)
	{
		// Entities are decoded after <p> and <br /> are handled, so an escaped "&lt;p&gt;" ends as
		// a literal "<p>" instead of being removed.
		Texto = Texto.Replace("<p>", "");
		Texto = Texto.Replace("</p>", "");
		Texto = Texto.Replace("<br />", "\n");
		Texto = Texto.Replace("&gt;", ">");
		Texto = Texto.Replace("&lt;", "<");
		Texto = Texto.Replace("<strong>", "<b>");
		Texto = Texto.Replace("</strong>", "</b>");
		Texto = Texto.Replace("<em>", "<i>");
		Texto = Texto.Replace("</em>", "</i>");
		return Texto;
	}

	/// <summary>
	/// Getting IP For All Imgs
	/// </summary>
	/// <param name="textImg"></param>
	/// <returns></returns>
	string TakeIpFromHTML(string textImg)
	{

		int ipIndexBegin = textImg.IndexOf("http");
		if (ipIndexBegin != -1)
		{
			var IpGet = textImg.Remove(0, ipIndexBegin);
			ipIndexBegin = IpGet.IndexOf("\"");
			return IpGet.Remove(ipIndexBegin);
		}

		return "";
	}

	IEnumerator createNoImg(Color color, bool isAnime, bool rectWithImage)
	{
		GameObject prefab;

		if (isAnime)
		{
			prefab = Resources.Load<GameObject>("Questions/OptionNoImgAnime");
		}
		else
		{
			prefab = Resources.Load<GameObject>("Questions/OptionNoImg");
		}


		// Waiting one fixed update before the loop and between options spreads instantiation over
		// several frames.
		yield return new WaitForFixedUpdate();
		//Create Ops
		for (int i = 0; i < betterArray.ops.Count; i++)
		{
			var nbr = i + 1;
			CreateOption(prefab, allignerNoImg, nbr, color, betterArray.ops[i], betterArray.answers[i], rectWithImage);
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Create a single option in the allignrer
	/// </summary>
	/// <param name="prefab"></param>
	/// <param name="alligner"></param>
	/// <param name="nbr"></param>
	/// <param name="color"></param>
	/// <param name="opstr"></param>
	/// <param name="id"></param>
	public void CreateOption(GameObject prefab, Transform alligner, int nbr, Color color, string opstr, int id, bool imgOnsentence)
	{
		// Empty or null option texts create no button, but nbr keeps the original slot number, so
		// the right-answer check still matches the right op field.
		if (opstr != "" && opstr != null)
		{
			var gobj = Instantiate(prefab, alligner);
			gobj.transform.localScale = new Vector2(.75f, .75f);
			var optionScript = gobj.GetComponent<QuestOptionControl>();
			optionScript.SetInfoNoImage(opstr, id);
			optionScript.SetColor(color, teacher);
			// rightQuestion is 1-based: a value of 3 marks the option built from op3 and records
			// its text for the blank statement.
			if (question.rightQuestion == nbr)
			{
				optionScript.SetRightQuestion(teacher);
				rightAnswerStr = opstr;
			}
			if (imgOnsentence)
			{
				gobj.GetComponent<RectTransform>().sizeDelta = new Vector2(300f, 50f);
			}
		}
	}
	IEnumerator CreateWithImg(Color color, bool isAnime)
	{
		GameObject prefab;
		if (!isAnime)
		{
			prefab = Resources.Load<GameObject>("Questions/OptionImg");
		}
		else
		{
			prefab = Resources.Load<GameObject>("Questions/Anime/OptionImgAnime");
		}


		yield return new WaitForFixedUpdate();
		//Create Ops
		for (int i = 0; i < betterArray.ops.Count; i++)
		{
			if (betterArray.ops[i] != "" && betterArray.ops[i] != null)
			{
				var gobj = Instantiate(prefab, allignerImg);
				if (!isAnime)
				{
					// Picture options are scaled to half size outside anime mode and to three
					// quarters in anime mode.
					gobj.transform.localScale = new Vector2(.5f, .5f);
				}
				else
				{
					gobj.transform.localScale = new Vector2(.75f, .75f);
				}

				var optionScript = gobj.GetComponent<QuestOptionControl>();

				// Only photoId1 is checked. When it is non-null, every shown option goes through
				// SetInfoImage, which parses its own photo id as an integer.
				if (question.photoId1 != null)
				{
					optionScript.SetInfoImage(betterArray.ops[i], betterArray.photos[i]);
				}
				else
				{
					optionScript.SetInfoNoImage(betterArray.ops[i], betterArray.answers[i]);
				}

				optionScript.SetColor(color, teacher);
				var nbr = i + 1;
				Debug.Log("This answer has the index of " + nbr + " and the correct answer is " + question.rightQuestion);
				if (question.rightQuestion == nbr)
				{
					optionScript.SetRightQuestion(teacher);
					rightAnswerStr = betterArray.ops[i];
				}
			}
			yield return new WaitForFixedUpdate();
		}
		yield return new WaitForFixedUpdate();


	}
	#endregion

	#region downloadingImages
	public IEnumerator downloadImage(string id)
	{
		//Previous image to be shown while it takes time for the real one to show up
		Image I = gameObject.GetComponentsInChildren<Image>()[2];
		I.sprite = MenuController.loadsprite;
		string URL = "http://" + ReadingFile.iploc + "/images/back_" + id + ".jpg";
		using (WWW www = new WWW(URL))
		{
			yield return www;
			I.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
		}
	}
	#endregion

	#region Classes
	/// <summary>
	/// Lists of the options, answer ids and photo ids of a question
	/// </summary>
	public class QuestionFix
	{
		public List<string> ops = new List<string>();
		public List<int> answers = new List<int>();
		public List<string> photos = new List<string>();
	}
	#endregion
}
