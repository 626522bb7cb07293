/*
 * Loads laser logos from an XML file into a static list and looks them up by name. A logo is a
 * name and a list of points, each point with a position and a colour. At Start, PatternManager
 * reads the file and walks its nodes recursively. The logo and colour being built live in fields,
 * so Nom and Points elements attach to the most recent Logo, and a Forme sets the colour for the
 * Points below it. getPattern finds logos only once Start has run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

public class Points
{
    public Vector3 position;
    public Color couleur;

    public Points()
    {
        position = Vector3.zero;
        couleur = Color.white;
    }
    public Points(Vector3 pos, Color coul)
    {
        position = pos;
        couleur = coul;
    }
}
public class LogoLaser
{
    public List<Points> listePoints;
    public string name;

    public LogoLaser()
    {
        listePoints = new List<Points>();
    }

    public void AjouterPoint(Vector3 v,Color c)
    {
        listePoints.Add(new Points(v, c));
    }
    public void AjouterPoints(Points[] pts)
    {
        listePoints.AddRange(pts);
    }
}
public class PatternManager : MonoBehaviour
{
    public static List<LogoLaser> listePattern;
    public string fichierPattern;
    LogoLaser logo;

    Color coulCur;

    
    void Start ()
    {
        listePattern = new List<LogoLaser>();
        Init();
    }

    void Init()
    {
        string applicationPath = string.Empty;
        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            // On macOS, dataPath ends inside the app bundle's Contents folder. One more level up
            // reaches the folder that holds the application.
            applicationPath = "/..";
        }
        string pathFichierPattern = Application.dataPath + applicationPath + "/../System//Patterns//" + fichierPattern + ".xml";
        
        XmlDocument doc = new XmlDocument();
        // With no resolver, external DTDs and entities are not fetched while loading.
        doc.XmlResolver = null;
        doc.Load(pathFichierPattern);
        
        foreach (XmlNode nodes in doc.ChildNodes)
        {
            GetChildrenLogo(nodes);
        }
}

    Color colorFromValue(int valeur)
    {
        // Byte order follows the machine. On little-endian machines byte 0 is the lowest, so 255
        // gives red and 65280 gives green. The top byte is ignored and alpha is always 1.
        byte[] bytes = System.BitConverter.GetBytes(valeur);
        Color mCurrentColor = new Color(((float)bytes[0]) / 255, ((float)bytes[1]) / 255, ((float)bytes[2]) / 255);
        mCurrentColor.a = 1;
        return mCurrentColor;
    }

    void GetChildrenLogo(XmlNode node)
    {
        switch (node.LocalName)
        {
            case "Logo":
                logo = new LogoLaser();
                listePattern.Add(logo);

                foreach (XmlNode nodes in node.ChildNodes)
                {
                    GetChildrenLogo(nodes);
                }
                break;

            case "Nom":
                logo.name = node.InnerText;
                break;

            case "Forme":
                coulCur = colorFromValue(int.Parse(node.Attributes["couleur"].InnerText));

                foreach (XmlNode nodes in node.ChildNodes)
                {
                    GetChildrenLogo(nodes);
                }
                break;

            case "Points":
                string[] arrayStr = node.InnerText.Split('|');
                
                // Expects "x|y|z" with dot decimals, whatever the machine's culture; fewer than three
                // parts throws.
                logo.AjouterPoint(new Vector3(float.Parse(arrayStr[0], CultureInfo.InvariantCulture), float.Parse(arrayStr[1], CultureInfo.InvariantCulture), float.Parse(arrayStr[2], CultureInfo.InvariantCulture)), coulCur);
                break;

            default:
                foreach (XmlNode nodes in node.ChildNodes)
                {
                    GetChildrenLogo(nodes);
                }
                break;
        }
    }

    public static LogoLaser getPattern(string nom)
    {
        // Linear search in load order. The first logo with an exactly equal name wins, and null
        // means no match.
        foreach(var logo in listePattern)
        {
            if (logo.name.Equals(nom))
            { 
                return logo;
            }
        }

        return null;
    }
}
