/*
 * Serializable record pairing a class id with JSON content and a homework flag.
 */
using System;

[Serializable]
public class ClassContents
{
    public string idClass;
    public string contentJson;
    public bool isHomework = false;

}
