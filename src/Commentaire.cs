/*
 * Creates a text annotation from a prefab under a parent object, takes its input field, color
 * button, text rectangle, tool panel and font-size dropdown from the prefab's StructCommentaire,
 * and wires those controls to handlers. The color button steps through six colors, the dropdown
 * sets the font size, and the delete button hides the annotation and records a _SupprOutils
 * action. init must run before any other method, because the others use the references it fills.
 */
using UnityEngine;
using UnityEngine.UI;

public class Commentaire : Outils2D
{
    public InputField inputTexte;
    public GameObject myCommentaire;
    public RectTransform RectTexte;
    public Button colorText;
    public int indexColor;

    public bool visible = true;
    public Dropdown sizePolice;

    public void init(GameObject parent, GameObject prefab)
    {
        myCommentaire = Instantiate(prefab);
        myCommentaire.transform.SetParent(parent.transform);

        StructCommentaire strCom = myCommentaire.GetComponent<StructCommentaire>();
        inputTexte = strCom.inputTexte;
        colorText = strCom.boutonColor;
        RectTexte = strCom.rectTexte;
        panelOutils = strCom.panelOutils;
        sizePolice = strCom.taillePolice;

        colorText.onClick.AddListener(() =>
        {
            // Wraps within 0 to 5, so the click after cyan (5) returns to black (0), keeping the
            // index inside ModifierColor's cases.
            indexColor = (indexColor + 1) % 6;
            ModifierColor();
        });
        strCom.BoutonSuppr.onClick.AddListener(() =>
        {
            Supprimer();
        });

        sizePolice.onValueChanged.AddListener(delegate { changerTaillePolice(); });
    }

    public void changerTaillePolice()
    {
        // The chosen option's label must be an integer string, since int.Parse throws otherwise; a
        // label "14" sets font size 14.
        int value = int.Parse(sizePolice.options[sizePolice.value].text);
        inputTexte.textComponent.fontSize = value;
    }

    public void positionner(Vector3 pos, Vector3 orientation)
    {
        // Rotation is set in the parent's local space while the position is a world position.
        RectTexte.transform.localRotation = Quaternion.Euler(orientation);
        RectTexte.transform.position = pos;
    }

    public void ModifierColor()
    {
        Color _color = Color.black;
        switch (indexColor)
        {
            case 0:
                _color = Color.black;
                break;
            case 1:
                _color = Color.grey;
                break;
            case 2:
                _color = Color.blue;
                break;
            case 3:
                _color = Color.red;
                break;
            case 4:
                _color = Color.green;
                break;
            case 5:
                _color = Color.cyan;
                break;
            default:
                _color = Color.black;
                break;
        }
        inputTexte.textComponent.color = _color;
    }


    public void Supprimer()
    {
        // Deactivated rather than destroyed, so the object still exists for the action recorded
        // just after.
        myCommentaire.SetActive(false);
        visible = false;
        AjouterActions();
    }
    public void AjouterActions()
    {
        Actions myAction = new Actions();
        myAction.comp = this;
        myAction.typeAction = Actions.TypeAction._SupprOutils;
        ActionManager.Actionner(myAction);
    }

}
