using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
/// <summary>
/// Keeps the list of teams for a session. Awake wires the add and remove buttons and builds five
/// fixed name and color pairs. Each AddTeam takes the next unused pair, clones panelRef under
/// parentPanel and wraps the clone in a JPB_TeamBehaviour. Teams are removed only from the end, so
/// team i always holds pair i. currentlyPlayingTeam indexes teams for scoring and turn passing, and
/// other classes reach the list through the static instance.
/// </summary>
public class JPB_TeamController : MonoBehaviour
{
    public List<TeamNames> tns;
    public List<JPB_TeamBehaviour> teams = new List<JPB_TeamBehaviour>();
    public static JPB_TeamController instance;
    public class TeamNames
    {
        public string name;
        public Color color;
        public TeamNames(Color c, string n)
        {
            color = c;
            name = n;
        }
    }
    public Button add;
    public Button remove;
    public Text countTeams;
    public GameObject panelRef;
    public GameObject parentPanel;
    public int currentlyPlayingTeam;

    void Awake()
    {
        add.onClick.AddListener(AddTeam);
        remove.onClick.AddListener(RemoveTeam);
        GenerateColors();
        instance = this;
    }

    public void GenerateColors()
    {
        TeamNames t1 = new TeamNames(Color.blue, "Blue");
        TeamNames t2 = new TeamNames(Color.red, "Red");
        TeamNames t3 = new TeamNames(Color.yellow, "Yellow");
        TeamNames t4 = new TeamNames(Color.cyan, "Cyan");
        TeamNames t5 = new TeamNames(Color.green, "Green");
        tns = new List<TeamNames> { t1, t2, t3, t4, t5 };
    }

    public void AddTeam()
    {
        SoundPlayer.instance.PlaySFX(4);
        if (teams.Count < tns.Count)
        {
            // Because teams are added and removed only at the end, teams.Count is also the index
            // of the first free pair. With two teams, the third gets Yellow. The cap is tns.Count,
            // which is five.
            TeamNames t = tns[teams.Count];
            JPB_TeamBehaviour team = new JPB_TeamBehaviour();
            GameObject panel = Instantiate(panelRef, parentPanel.transform, false);
            panel.GetComponent<Image>().color = t.color;
            // Relies on the panel prefab's first child Text being the name label and its second
            // being the score label.
            panel.GetComponentsInChildren<Text>()[0].text = t.name;
            team.SetupTeam(t.name, t.color, panel, panel.GetComponent<Animator>(), panel.GetComponentsInChildren<Text>()[1]);
            teams.Add(team);
            countTeams.text = teams.Count.ToString();
        }
    }
    public void RemoveTeam()
    {
        SoundPlayer.instance.PlaySFX(4);
        if (teams.Count > 0)
        {
            Destroy(teams[teams.Count - 1].assignedPanel);
            teams.RemoveAt(teams.Count - 1);
            countTeams.text = teams.Count.ToString();
        }
    }

    public void AddScore(int n)
    {
        teams[currentlyPlayingTeam].AddScore(n);
    }
    /// <summary>
    /// Round-robin over the teams: with three teams the order is 0, 1, 2, 0.
    /// </summary>
    public void PassChance()
    {
        if (currentlyPlayingTeam < teams.Count-1) currentlyPlayingTeam++;
        else currentlyPlayingTeam = 0;
        UpdateWhosPlaying();
    }
    public void UpdateWhosPlaying()
    {
        teams[currentlyPlayingTeam].anim.SetBool("Playing", true);
        // Clears "Playing" on the team before the current one in turn order, which for index 0 is
        // the last team. With a single team both lines address the same animator, and the second
        // leaves it false.
        teams[currentlyPlayingTeam==0?teams.Count-1:currentlyPlayingTeam-1].anim.SetBool("Playing", false);
    }
}
