using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A material swatch: colour patch, texture and U/V tiling. init makes the colour picker edit it.
/// </summary>
public class materialInfos : MonoBehaviour
{
    public GameObject couleur;
    public InputField inputU;
    public InputField inputV;
    public RawImage textur;

    public GameObject gaoSelect;
    public GizmoSelect gizmoSelect;
    public int indiceMaterial;
    public string targetMat;
    public TextureDrop texDrop;

    public void init(Material m)
    {
        Image patch = couleur.GetComponent<Image>();
        patch.color = m.color;
        textur.texture = m.mainTexture;
        inputU.text = m.mainTextureScale.x.ToString();
        inputV.text = m.mainTextureScale.y.ToString();

        HSVPicker picker = ObjectManager.gColorPicker.GetComponent<HSVPicker>();
        picker.onValueChanged.AddListener(c =>
        {
            // An environment surface goes through ReglageScene, where alpha switches the shader.
            if (picker.bEnvironement)
            {
                GameObject.Find("Managers").GetComponent<ObjectManager>().sceneManager.sceneReg.ModifierCouleur(m, c);
            }
            else
            {
                m.color = c;
            }
            patch.color = c;
        });
    }
}
