/*
 * Component on each game's Info prefab that supplies its display name, description, background
 * music choice and optional tutorial prefab.
 */
using UnityEngine;

public class GameInfo : MonoBehaviour
{
    public enum Music
    {
        jazzy,
        sunny,
        clearDay,
        retroSoul,
        nenhuma,
        xmas,
        kazoo,
        guitar2,
        jazz,
        eletro,
        drums,
        ukelele,
        goodday,
        none
    }
    public string gameName;
    public string gameDesc;
    public Music music;
    public GameObject tutorial;
}
