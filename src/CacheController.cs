/*
 * Saves and loads a list of ClassContents as JSON in a named file under
 * Application.persistentDataPath. The list is wrapped in CacheList because JsonUtility serializes
 * objects, not bare lists. Check HasFile before LoadCache, since reading a missing file throws.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CacheController : MonoBehaviour
{
    [System.Serializable]
    class CacheList
    {
        public List<ClassContents> itens = new List<ClassContents>();
    }

    string PathOf(string fileName)
    {
        return Path.Combine(Application.persistentDataPath, fileName);
    }

    public bool HasFile(string fileName)
    {
        return File.Exists(PathOf(fileName));
    }

    public List<ClassContents> LoadCache(string fileName)
    {
        return JsonUtility.FromJson<CacheList>(File.ReadAllText(PathOf(fileName))).itens;
    }

    public void SaveCache(List<ClassContents> itens, string fileName)
    {
        CacheList toSave = new CacheList();
        toSave.itens = itens;
        File.WriteAllText(PathOf(fileName), JsonUtility.ToJson(toSave));
    }
}
