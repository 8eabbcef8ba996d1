/*
 * Keeps a static reference to the first XMLParser to wake, loads the DataFiles/DefaultLetter
 * resource into the static xmlPath string, and checks for files under the app's persistent data
 * folder.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Xml.Linq;
using System.Xml;
using System.Xml.XPath;
using System.IO;

public class XMLParser : MonoBehaviour
{
    #region Variables

    public static XMLParser XMLInst = null;
    public List<List<Vector3>> Character = new List<List<Vector3>>();

    public List<string> LetterList;
    public List<string> StickerList;
    public List<string> ToysList;
    public static string xmlPath;
    public static int CurrentLineCount;

    #endregion

    void Awake()
    {
        if (XMLInst == null)
        {
            XMLInst = this;
        }
        // Resources.Load returns null when the resource is missing, and the ToString call then
        // throws.
        xmlPath = Resources.Load("DataFiles/DefaultLetter").ToString();
    }

    //To check if a file exists or not
    public static bool fileExists(string path)
    {
        // The name is joined with a slash, so "a.xml" checks persistentDataPath/a.xml.
        if (File.Exists(Application.persistentDataPath + "/" + path) == true)
        {
            return true;
        }
        else
            return false;
    }

    public void SaveXML(System.Xml.Linq.XDocument xDoc, string Filename, bool doEncrypt = true)
    {
    }
}
