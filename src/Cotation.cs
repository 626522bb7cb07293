/*
 * Creates a dimension marker from a prefab: a panel holding a line image and a length label, taken
 * from the prefab's StructCotation. resize and resizeY place, rotate and stretch the panel, then
 * write the measured length through SetTexte, which chooses centimetres, metres or feet from
 * ConvertisseurManager.unitee. The color button steps through six colors applied to both label and
 * line, and delete hides the marker and records a _SupprOutils action carrying the marker object.
 * init must run first, because every other method uses the references it fills.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cotation : Outils2D
{
    public GameObject myCotation;
    public RectTransform panelCot;
    public Text valeurText;
    public Image image;
    private Vector2 positionDepart;
    public int indexColor;
    public bool visible = true;

    void Start()
    {

    }

    public void init(GameObject parent, GameObject prefab)
    {
        myCotation = Instantiate(prefab);
        myCotation.transform.SetParent(parent.transform);

        StructCotation strCot = myCotation.GetComponent<StructCotation>();
        panelCot = strCot.rectTexte;
        valeurText = strCot.texte;
        image = strCot.ligne;
        panelOutils = strCot.panelOutils;

        strCot.boutonColor.onClick.AddListener(() =>
        {
            indexColor = (indexColor + 1) % 6;
            ModifierColor();
        });
        strCot.BoutonSuppr.onClick.AddListener(() =>
        {
            Supprimer();
        });
    }

    public void positionner(Vector3 pos)
    {
        panelCot.position = pos;
    }

    void SetTexte(float size)
    {
        // The sign is dropped and the length is truncated to whole hundredths, so a size3d of
        // -1.234 gives 123 and shows as "123 cm " in metric mode.
        int value = (int)(Mathf.Abs(size) * 100);
        // Below 200 cm the length shows in centimetres, and from 200 cm up in metres. For example,
        // 250 shows as "2.5 m". The feet branches convert the length from metres.
        if (value < 200)
        {
            if (ConvertisseurManager.unitee == ConvertisseurManager.TypeUnitee._Metrique)
            {
                valeurText.text = value + " cm ";
            }
            else
            {
                valeurText.text = ConvertisseurManager.DeConvert(value * 0.01f) + " pieds ";
            }
        }
        else
        {
            if (ConvertisseurManager.unitee == ConvertisseurManager.TypeUnitee._Metrique)
            {
                valeurText.text = value * 0.01f + " m ";
            }
            else
            {
                valeurText.text = ConvertisseurManager.DeConvert(value * 0.01f) + " pieds ";
            }
        }
        
    }

    public void resize(Vector3 pos, int size, int coef, float size3d, Vector3 eulerAngle)
    {
        panelCot.rotation = Quaternion.Euler(eulerAngle);
        panelCot.position = pos;
        // Width is the on-screen length passed in; height stays fixed at 9.
        panelCot.sizeDelta = new Vector2(size, 9f);
        SetTexte(size3d);
        
        // Only a negative coef moves the label onto the panel's centre line (local y = 0);
        // otherwise it keeps its current offset. resizeY never moves the label.
        if (coef < 0)
        {
            valeurText.rectTransform.localPosition = new Vector2(valeurText.rectTransform.localPosition.x, 0);
        }
    }

    public void resizeY(Vector3 pos, int size, int coef, float size3d, Vector3 eulerAngle)
    {
        // The whole Euler vector is scaled by coef, so a coef of -1 turns (0, 0, 90) into (0, 0,
        // -90).
        panelCot.rotation = Quaternion.Euler(eulerAngle * coef);
        panelCot.position = pos;
        panelCot.sizeDelta = new Vector2(size, 9f);
        SetTexte(size3d);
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
        valeurText.color = _color;
        image.color = _color;
    }

    public void Supprimer()
    {
        myCotation.SetActive(false);
        visible = false;
        AjouterActions();
    }
    public void AjouterActions()
    {
        Actions myAction = new Actions();
        // Unlike the text annotation's action, this one also lists the marker's GameObject in
        // listeObjet.
        myAction.listeObjet.Add(myCotation);
        myAction.comp = this;
        myAction.typeAction = Actions.TypeAction._SupprOutils;
        ActionManager.Actionner(myAction);
    }
}
