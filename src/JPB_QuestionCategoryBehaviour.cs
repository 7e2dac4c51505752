/*
 * Inspector data for a category: name, id, color and its questions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class JPB_QuestionCategoryBehaviour
{
    public string categoryName;
    public int categoryId;
    public Color categoryColor;
    public List<JPB_QuestionBehaviour> questions;
    public int startingN;
}
