using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// A plain per-team record holding the name, color and score plus the panel, animator and score
/// Text it drives. AddScore adds value (1 by default) and rewrites the Text, so SetupTeam must have
/// supplied sc first.
/// </summary>
public class JPB_TeamBehaviour
{
    public string teamName;
    public Color teamColor;
    public int teamScore;
    public GameObject assignedPanel;
    public Animator anim;
    public Text score;


    public void SetupTeam(string name, Color color, GameObject go, Animator a, Text sc)
    {
        teamName = name;
        teamColor = color;
        teamScore = 0;
        assignedPanel = go;
        anim = a;
        score = sc;
    }
    public void AddScore(int value = 1)
    {
        teamScore += value;
        score.text = teamScore.ToString();
    }
}
