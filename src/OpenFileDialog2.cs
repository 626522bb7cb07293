using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Save panel of the save-changes prompt: names an unnamed scene, then lets the prompt go on.
/// </summary>
public class OpenFileDialog2 : MonoBehaviour
{
    public List<string> listeExtension = new List<string> { ".csd" };
    public InputField nomFichier;
    public SceneManager sceneManager;

    /// <summary>
    /// The file goes in the program's folder: typed name + the filter's extension.
    /// </summary>
    public void valider()
    {
        string nom = nomFichier.text.Trim();
        if (nom.Length == 0)
        {
            return;
        }
        sceneManager.lastNameSave = Application.dataPath + "/../" + nom + listeExtension[0];
        gameObject.SetActive(false);
        // The scene has a name now, so the Save choice writes it and goes on with the prompt.
        sceneManager.choixSauvegarder();
    }
}
