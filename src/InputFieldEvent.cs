using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Sits beside an InputField: tracks its focus, and steps its number for the +/- buttons.
/// </summary>
public class InputFieldEvent : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public bool necessiteFocus;
    public bool focus;

    public void OnSelect(BaseEventData data)
    {
        focus = true;
    }

    public void OnDeselect(BaseEventData data)
    {
        focus = false;
    }

    public void Plus(float incr)
    {
        ajouter(incr);
    }

    public void Moins(float incr)
    {
        ajouter(-incr);
    }

    /// <summary>
    /// Writes the stepped value back and submits it as if the field had focus; text that is not a
    /// number is refused, as the field's submit refuses it.
    /// </summary>
    private void ajouter(float incr)
    {
        InputField champ = GetComponent<InputField>();
        float valeur;
        if (!float.TryParse(champ.text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out valeur))
        {
            return;
        }
        champ.text = (valeur + incr).ToString("0.00", CultureInfo.InvariantCulture);
        bool avant = focus;
        focus = true;
        champ.onEndEdit.Invoke(champ.text);
        focus = avant;
    }
}
