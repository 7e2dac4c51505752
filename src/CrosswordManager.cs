/*
 * Builds a 21-column word-search grid from the Text children of lettersOrganizer, fills each cell
 * with a random capital letter, names each cell by column letter and row number, and lists the
 * phrases as bullet lines under textsOrganizer. Placement runs as a chain of coroutines started
 * from SetupColumns: for each phrase PrepareSlots picks a random cell and direction, DoVertical or
 * DoHorizontal reserves a free run of cells in reservedSlots, and SpawnWord writes the phrase into
 * them in red. spawnIndex, rng1, rng2 and reservedSlots are shared by these coroutines, so
 * PrepareSlots must finish before SpawnWord, which advances spawnIndex to the next phrase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CrosswordManager : MonoBehaviour
{
    /// <summary>
    /// Parent of the grid cells, laid out row by row with 21 per row; Awake reads its child count
    /// and its Text components.
    /// </summary>
    public Transform lettersOrganizer;
    private int linesCount;

    private string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

    /// <summary>
    /// Indexed as columns[column][row]: SetupColumns gives each of the 21 lists one slot per row,
    /// so the cell at column 3, row 2 is columns[3][2].
    /// </summary>
    [SerializeField]
    public List<List<CrosswordSlotClass>> 
    columns = new List<List<CrosswordSlotClass>>();
    /// <summary>
    /// Holds every cell index from 0 to childCount - 1 once Awake has run; FindIndex reads it.
    /// </summary>
    public List<int> freeSlots = new List<int>();

    public GameObject textPrefab;
    public List<string> phrases = new List<string>();
    public Transform textsOrganizer;
    private List<Text> allChildren = new List<Text>();



    /// <summary>
    /// Cells claimed for the phrase being placed. PrepareSlots clears it, the Do methods fill it in
    /// reading order, and SpawnWord writes the letters into it in that same order.
    /// </summary>
    private List<Text> reservedSlots = new List<Text>();

    private CrosswordSlotClass startingPoint;
    /// <summary>
    /// Counts phrases for which a complete run of cells was claimed; it is logged when placement
    /// ends.
    /// </summary>
    private int successSpawning;
    private int spawnIndex;
    /// <summary>
    /// Current start column (rng1) and row (rng2) of a placement; the Do methods move them while
    /// searching.
    /// </summary>
    private int rng1;
    private int rng2;
    /// <summary>
    /// The order matters: allChildren must be filled before the letters are randomized, and
    /// linesCount must be set before SetupColumns starts placement, because PrepareSlots picks its
    /// row from it.
    /// </summary>
    public void Awake()
    {
        for(int i = 0; i < lettersOrganizer.childCount; i++)
        {
            freeSlots.Add(i);
        }
        allChildren.AddRange(lettersOrganizer.GetComponentsInChildren<Text>());

        RadomizeLetters();

        CountLines();

        SetupColumns();

        RenameChildren();

        SpawnWordList();
    }
    public void Update()
    {
    }
    public void CountLines()
    {
        // Integer division, so 210 children give 10 rows and a partial last row is not counted.
        linesCount = lettersOrganizer.childCount / 21;
    }                                       
    public void SetupColumns()
    {
        //21 columns

        for(int i = 0; i < 21; i++)
        {
            // One empty list per column; the loop below appends one cell per row.
            List<CrosswordSlotClass> lst = new List<CrosswordSlotClass>();
            columns.Add(lst);
        }

        // i steps to the first cell of each row and i + x is column x of that row, so child 44
        // (row 2, column 2) lands in columns[2][2]; every slot starts available.
        for(int i = 0; i < allChildren.Count; i+=21)
        {

            for(int x = 0; x < 21; x++)
            {
                columns[x].Add(new CrosswordSlotClass(allChildren[i + x],true));
            }

        }

        // StartCoroutine runs the chain at once up to its first yield, so the first phrase's cells
        // are reserved before RenameChildren and SpawnWordList run.
        StartCoroutine(PrepareToSpawn());
    }
    public void RenameChildren()
    {
        int index = 0;
        for(int  line = 0; line < linesCount; line++)
        {
            for(int column = 0; column < 21; column++)
            {
                // Column letter A–U plus a two-digit, 1-based row, so column 2 of row 0 becomes
                // "C01"; the index follows the same row-major order as SetupColumns.
                allChildren[index].name = alphabet[column].ToString() + (line + 1).ToString("00");
                index++;

            }

        }
    }
    public void SpawnWordList()
    {
        for(int i = 0; i < phrases.Count; i++)
        {
            GameObject go = Instantiate(textPrefab,textsOrganizer,false);
            // Each phrase gets its own entry, prefixed with a bullet.
            go.GetComponent<Text>().text = "• " + phrases[i]; 
        }
    }
    public void RadomizeLetters()
    {
        foreach(Text current in allChildren)
        {
            // The int overload of Random.Range excludes its upper bound, so the index runs from 0
            // to 25 and any letter A–Z can appear.
            current.text = alphabet[Random.Range(0,alphabet.Length)].ToString();
        }
    }
    IEnumerator SpawnWord()
    {
        // Uses the phrase at spawnIndex, the same one the preceding DoVertical or DoHorizontal
        // reserved cells for, so the word reads top to bottom or left to right.
        string str = phrases[spawnIndex];
        for(int i = 0; i < reservedSlots.Count; i++)
        {
            reservedSlots[i].text = str[i].ToString();
            reservedSlots[i].color = Color.red;
        }
        // Advancing here makes the next PrepareSlots work on the next phrase.
        spawnIndex++;
        yield return null;
    }
    IEnumerator PrepareToSpawn()
    {
        // One placement and then one write per phrase, each waiting for the previous coroutine to
        // finish.
        for(int i = 0; i < phrases.Count; i++)
        {
            yield return StartCoroutine(PrepareSlots());
            yield return StartCoroutine(SpawnWord());
        }
        Debug.Log(successSpawning);
    }
    IEnumerator PrepareSlots()
    {
        reservedSlots.Clear();
        // Random start cell in any of the 21 columns and any of the linesCount rows; the Do
        // methods shift it until the phrase fits.
        rng1 = Random.Range(0,columns.Count);
        rng2 = Random.Range(0,linesCount);
        startingPoint = columns[rng1][rng2];
        
        // IsHorizontal is a coin flip, so each phrase has an even chance of either direction.
        if(IsHorizontal())
        {
            yield return StartCoroutine(DoHorizontal());
        }else
        {
            yield return StartCoroutine(DoVertical());
        }
        yield return null;
    }
    IEnumerator DoVertical()
    {
        bool done = false;

        while(!done)
        {

            // Up to 35 attempts, each of which either moves the start or scans the run of cells
            // below it.
            for(int tryIndex = 0; tryIndex < 35; tryIndex++)
            {
                // Moves the start up one row until the phrase fits in the column, and from row 0
                // jumps to row 20. Example: 10 rows, 5 letters, start row 8: 8 + 5 > 10, so rows
                // 7, 6 and 5 follow, each using an attempt, and at row 5 the word covers rows 5–9.
                if(rng2 + phrases[spawnIndex].Length > columns[rng1].Count)
                {
                    if(rng2 > 0)
                    {
                        rng2--;
                    }else
                    {
                        rng2 = 20;
                    }
                    continue;
                }

                for(int phraseLenght = 0; phraseLenght < phrases[spawnIndex].Length; phraseLenght++)
                {
                    // Free cells are reserved and tinted green as the scan reaches them.
                    if(columns[rng1][rng2 + phraseLenght].avaliable)
                    {
                        reservedSlots.Add(columns[rng1][rng2 + phraseLenght].text);
                        columns[rng1][rng2 + phraseLenght].text.color = Color.green;
                    }else
                    {
                        // A taken cell drops the whole reservation and moves the start one column
                        // left and one row up, wrapping to the last column or to the lowest row
                        // that still fits the phrase; setting phraseLenght to the length ends the
                        // scan.
                        reservedSlots.Clear();
                        
                        if(rng1 > 0)
                        {
                            rng1--;
                        }else
                        {
                            rng1 = columns.Count - 1;
                        }

                        if(rng2 > 0)
                        {
                            rng2--;
                        }else
                        {
                            rng2 = linesCount - phrases[spawnIndex].Length;
                        }
                        phraseLenght = phrases[spawnIndex].Length;
                        
                    }
                }

                // Only a complete run counts; its cells become unavailable so that later phrases
                // cannot overlap it.
                if(reservedSlots.Count == phrases[spawnIndex].Length)
                {
                    for(int phraseLenght = 0; phraseLenght < phrases[spawnIndex].Length; phraseLenght++)
                    {
                        columns[rng1][rng2 + phraseLenght].avaliable = false;
                    }
                    done = true;
                    successSpawning++;
                    break;
                }
                
            }
            
            // The while loop ends after a single pass of attempts whether or not a run was found.
            done = true;
        }
        yield return null;
    }
    IEnumerator DoHorizontal()
    {
        bool done = false;

        while(!done)
        {

            for(int tryIndex = 0; tryIndex < 35; tryIndex++)
            {
                // Mirrors DoVertical along a row: the start moves one column left until the phrase
                // fits, and from column 0 it jumps to columns.Count - 5. A 6-letter phrase
                // starting at column 18 steps back to column 15 and covers columns 15–20.
                if(rng1 + phrases[spawnIndex].Length > columns.Count)
                {
                    if(rng1 > 0)
                    {
                        rng1--;
                    }else
                    {
                        rng1 = columns.Count - 5;
                    }
                    continue;
                }

                for(int phraseLenght = 0; phraseLenght < phrases[spawnIndex].Length; phraseLenght++)
                {
                    if(columns[rng1 + phraseLenght][rng2].avaliable)
                    {
                        reservedSlots.Add(columns[rng1 + phraseLenght][rng2].text);
                        // Free cells are tinted blue here.
                        columns[rng1 + phraseLenght][rng2].text.color = Color.blue;
                    }else
                    {
                        // On a taken cell the start moves one row up, wrapping to the last row,
                        // and one column left, wrapping to the last column, and the scan stops.
                        reservedSlots.Clear();
                        if(rng2 > 0)
                        {
                            rng2--;
                        }else
                        {
                            rng2 = linesCount - 1;
                        }

                        if(rng1 > 0)
                        {
                            rng1--;
                        }else
                        {
                            rng1 = columns.Count - 1;
                        }
                        phraseLenght = phrases[spawnIndex].Length;
                        
                    }
                }

                // The row run is claimed only when every one of its cells was free.
                if(reservedSlots.Count == phrases[spawnIndex].Length)
                {
                    for(int phraseLenght = 0; phraseLenght < phrases[spawnIndex].Length; phraseLenght++)
                    {
                        columns[rng1  + phraseLenght][rng2].avaliable = false;
                    }
                    done = true;
                    successSpawning++;
                    break;
                }
                
            }
            
            done = true;
        }
        yield return null;
    }
    public bool ExpectedDiff(int n1,int n2, int diff)
    {
        // True exactly when n2 is diff larger than n1, for example (3, 7, 4).
        if(n2 - n1 == diff)
        {
            return true;
        }
        return false;
    }
    public bool IsHorizontal()
    {
        if(Random.Range(0,2) ==0)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Compares the gap n2 - n1 with dif, and both unequal cases run the same search over
    /// freeSlots. The loop body breaks on its first pass, so only i3 = n1 is tested, comparing
    /// freeSlots[n1] with itself (a difference of 0): the result is n1 + freeSlots[n1] when dif is
    /// 0 and -1 otherwise. A gap equal to dif returns 0.
    /// </summary>
    public int FindIndex(int n1, int n2, int dif)
    {
        int diffObj = n2 - n1;
        int returnInt = 0;
        if(diffObj > dif)
        {
            bool isReady = false;
            while(!isReady)
            {
                for(int i3 = n1; i3 < freeSlots.Count; i3++)
                {
                    if(ExpectedDiff(freeSlots[n1],freeSlots[i3],dif))
                    {
                        isReady = true;
                        returnInt = i3 + freeSlots[i3];
                        break;
                    }else
                    {
                        isReady = true;
                        returnInt = -1;
                        break;
                    }
                }
            }
        }
        else if(diffObj < dif)
        {
            bool isReady = false;
            while(!isReady)
            {
                for(int i3 = n1; i3 < freeSlots.Count; i3++)
                {
                    if(ExpectedDiff(freeSlots[n1],freeSlots[i3],dif))
                    {
                        isReady = true;
                        returnInt = i3 + freeSlots[i3];
                        break;
                    }else
                    {
                        isReady = true;
                        returnInt = -1;
                        break;
                    }
                }
            }
        }
        return returnInt;

    }
}
/// <summary>
/// One grid cell: its Text, and whether a placed phrase already uses it.
/// </summary>
[System.Serializable]
public class CrosswordSlotClass
{
    public Text text;
    public bool avaliable = true;
    public CrosswordSlotClass(Text t, bool a)
    {
        text = t;
        avaliable = a;
    }
}
