using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Holds the texts of the current language, read from System/Langues/&lt;index&gt;.txt as key=value
/// lines. Labels read them through get when they are enabled.
/// </summary>
public class LangueManager : MonoBehaviour
{
    public enum TypeLangue
    {
        _Francais,
        _Anglais,
        _Chinois,
        _Japonais,
        _Espagnol,
        _Russe,
        _Allemand,
        _Neerlandais,
        _Italien,
        _Portugais,
        _Koreen,
        _Polognais,
        _Tcheque,
        _Grec
    }

    public static int current;
    public TypeLangue currentLangue;

    static Dictionary<string, string> textes = new Dictionary<string, string>();

    void Awake()
    {
        ChangeLangue(getType(current));
    }

    public TypeLangue getType(int i)
    {
        if (i < 0 || i > (int)TypeLangue._Grec)
        {
            return TypeLangue._Francais;
        }
        return (TypeLangue)i;
    }

    public void ChangeLangue(TypeLangue t)
    {
        currentLangue = t;
        current = (int)t;
        textes = new Dictionary<string, string>();
        foreach (string ligne in File.ReadAllLines(Application.dataPath + "/../System/Langues/" + current + ".txt"))
        {
            // The key ends at the first '=', so a text may hold '=' itself.
            int egal = ligne.IndexOf('=');
            if (egal > 0)
            {
                textes[ligne.Substring(0, egal).Trim()] = ligne.Substring(egal + 1);
            }
        }
    }

    /// <summary>
    /// The menu's choice; the labels shown take the new texts at once, the hidden ones on their
    /// next OnEnable.
    /// </summary>
    public void ChangeCurrentLangue(TypeLangue t)
    {
        ChangeLangue(t);
        foreach (MyLocalization l in FindObjectsOfType<MyLocalization>())
        {
            l.ReInit();
        }
    }

    /// <summary>
    /// The text of key in the current language, or the key itself when the file lacks it.
    /// </summary>
    public static string get(string key)
    {
        string texte;
        if (textes.TryGetValue(key, out texte))
        {
            return texte;
        }
        return key;
    }
}
