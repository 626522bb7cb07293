/*
 * Maps a dropdown choice to a universe count, hides the choice panel and shows the count in the
 * top label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComBoBoxAction : MonoBehaviour {
	
    public Text texteTop;

    public int nbUnivers;

    public GameObject panel;

    void Start () {
	
	}

    public void changeSelected(int selected)
    {
        // Choices 0 to 4 give 8, 16, 32, 64 and 128, doubling each step; any other index falls
        // back to 8.
        switch(selected)
        {
            case 0:
                nbUnivers = 8;
                break;
            case 1:
                nbUnivers = 16;
                break;
            case 2:
                nbUnivers = 32;
                break;
            case 3:
                nbUnivers = 64;
                break;
            case 4:
                nbUnivers = 128;
                break;
            default:
                nbUnivers = 8;
                break;
        }
        panel.SetActive(false);
        texteTop.text = nbUnivers + string.Empty;
    }
}
