/*
 * A dialog character: name, portrait sprite and a left-side flag.
 */
using UnityEngine;

[System.Serializable]
public class A10D1CharacterClass
{
    public string charName;
    
    public Sprite charImg;

    public bool orgLeft;
}
