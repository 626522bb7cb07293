/*
 * Base component for fixture effects. Awake finds the Projecteur on the same object when none is
 * assigned, and subclasses override the Modifier overloads, which do nothing here.
 */
using System.Collections.Generic;
using UnityEngine;

public class Effets :MonoBehaviour
{
    public float min;
    public float max;
    public Projecteur projecteur;
    public string nameEffets;
    public int indexChannel = -1;
    public float vitesseEffets = -1f;
    protected int LastTarget = -2;
    /// <summary>
    /// Full-scale raw value: 255 for 8-bit channels, which Dimmer raises to 65535 for 16-bit ones.
    /// </summary>
    public float limiteMax = 255f;

    public virtual void Awake()
    {
        if (projecteur == null)
        {
            projecteur = this.GetComponent<Projecteur>();
        }
    }

    public virtual void Modifier(PresetData preset, int valeur)
    {
        
    }

    public virtual void Modifier(PresetData preset, int valeur, List<int> listeBeam)
    {

    }

   
}
