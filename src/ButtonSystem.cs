/*
 * Keeps a registered list of buttons inside a ScrollRect and turns off those outside the
 * viewport's vertical extent. It rechecks each time the scroll position changes or resize is
 * called. AddButton grows a target content height by baseButtonHeight per button, resize applies
 * that height and then checks visibility, and vider empties the list and sets the height back to
 * zero. Buttons are registered here but not created or destroyed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

[RequireComponent(typeof(ScrollRect))]
public class ButtonSystem : MonoBehaviour {

    private ScrollRect container;

    public int nbButtons = 500;

    public Button prefabButton;

    List<Button> buttons;

    public float baseButtonHeight = 100;

    /// <summary>
    /// World-space corners of the ScrollRect's rect in GetWorldCorners order: index 0 is
    /// bottom-left and index 2 is top-right. Only their y values are read.
    /// </summary>
    Vector3[] fourCorners;

    private VerticalLayoutGroup verticalLayoutGroup;

    float targetHeight;
     private void Awake()
    {
        if (container == null)
        {
            container = GetComponent<ScrollRect>();
        }

        // Registered once in Awake, so every scroll movement reruns the visibility check.
        container.onValueChanged.AddListener(delegate {
            CheckButtons(container.normalizedPosition);
        });

        fourCorners = new Vector3[4];
        (container.transform as RectTransform).GetWorldCorners(fourCorners);

        if (buttons == null)
        {
            buttons = new List<Button>();
        }

        // Applies whatever height was gathered so far; this is zero unless AddButton ran before
        // Awake.
        container.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, targetHeight);
    }


    public void AddButton(Button button)
    {
        // The height is only stored here and takes effect on the next resize. With the default
        // 100, five buttons give a target of 500.
        targetHeight += baseButtonHeight;
        if(buttons == null)
        {
            buttons = new List<Button>();
            container = GetComponent<ScrollRect>();
        }
        buttons.Add(button);
    }

    public void resize()
    {
        (container.transform as RectTransform).GetWorldCorners(fourCorners);

        container.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, targetHeight);

        foreach(Button b in buttons)
        {
            // A button stays active while it lies within baseButtonHeight of the viewport. With
            // the bottom at y=0, a button at y=-90 stays on (-90+100=10), and one at y=-101 goes
            // off.
            if ((b.transform.position.y + baseButtonHeight < fourCorners[0].y) || b.transform.position.y - baseButtonHeight > fourCorners[2].y)
            {
                b.gameObject.SetActive(false);
            }
            else
            {
                b.gameObject.SetActive(true);
            }
        }
    }

    public void vider()
    {
        if(buttons!=null)
        {
            // Only the list and the height are reset; the button objects stay where they are, in
            // their current active state.
            buttons.Clear();
            targetHeight = 0;
            container.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);
        }
    }

    IEnumerator DeactivateLayout()
    {
        yield return new WaitForEndOfFrame();
        verticalLayoutGroup.enabled = false;
    }


    private void CheckButtons(Vector2 delta)
    {
        (container.transform as RectTransform).GetWorldCorners(fourCorners);

        foreach (Button b in buttons)
        {
            if ((b.transform.position.y + baseButtonHeight < fourCorners[0].y) || b.transform.position.y - baseButtonHeight > fourCorners[2].y)
            {
                b.gameObject.SetActive(false);
            }
            else
            {
                b.gameObject.SetActive(true);
            }
        }
    }

}
