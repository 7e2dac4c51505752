using System;
using System.Collections.Generic;

public class GlobalClasses
{
    [Serializable]
    public class ClassInfo
    {
        public string idCurso;
        public string nomeCurso;
        public List<ClassDetailedInfo> infos = new List<ClassDetailedInfo>();
    }

    [Serializable]
    public class ClassDetailedInfo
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

    /// <summary>
    /// Turns the statement's HTML into the rich text the texts show.
    /// </summary>
    public static string TratarTexto(string texto)
    {
        texto = texto.Replace("<p>", "");
        texto = texto.Replace("</p>", "");
        texto = texto.Replace("<br />", "\n");
        texto = texto.Replace("&gt;", ">");
        texto = texto.Replace("&lt;", "<");
        texto = texto.Replace("<strong>", "<b>");
        texto = texto.Replace("</strong>", "</b>");
        texto = texto.Replace("<em>", "<i>");
        texto = texto.Replace("</em>", "</i>");
        return texto;
    }

    /// <summary>
    /// Cuts the img tag out of a statement; a statement without an image comes back unchanged.
    /// </summary>
    public static string ImgOnSentence(string sent)
    {
        int indexImgHtml = sent.IndexOf("<img");
        if (sent.IndexOf("src=") == -1 || indexImgHtml == -1)
        {
            return sent;
        }
        int indexEnd = sent.IndexOf("\" />") + 4;
        return TratarTexto(sent.Remove(indexImgHtml, indexEnd - indexImgHtml));
    }
}
