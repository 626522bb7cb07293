using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the layer rows; a layer is known by the text of its row's name field.
/// </summary>
public class LayerManager : MonoBehaviour
{
    public List<StructLayer> listeLayer = new List<StructLayer>();

    public StructLayer Find(string nom)
    {
        int i = getIndexLayer(nom);
        return (i >= 0) ? listeLayer[i] : null;
    }

    public int getIndexLayer(string nom)
    {
        for (int i = 0; i < listeLayer.Count; i++)
        {
            if (listeLayer[i].nameLayer.text == nom)
            {
                return i;
            }
        }
        return -1;
    }
}
