/*
 * Shows a text in one of four labels, chosen by its length: 1, 2 or 3 characters each get their
 * own label, and anything else, including an empty text, goes to label4.
 */
using UnityEngine;
using UnityEngine.UI;
using App.Model.Master;
using App.Model.Feature;

public class GachaContentTypeNameInitializer : MonoBehaviour
{
    [SerializeField] private Text label1, label2, label3, label4;

    public void Initialize(string txt)
    {
        // Each call first hides all four parent objects, so only the chosen one is visible
        // afterwards.
        label1.transform.parent.gameObject.SetActive(false);
        label2.transform.parent.gameObject.SetActive(false);
        label3.transform.parent.gameObject.SetActive(false);
        label4.transform.parent.gameObject.SetActive(false);

        // txt must not be null, because Length is read directly.
        if (txt.Length == 1)
        {
            label1.transform.parent.gameObject.SetActive(true);
            label1.text = txt;
        }
        else if (txt.Length == 2)
        {
            label2.transform.parent.gameObject.SetActive(true);
            label2.text = txt;
        }
        else if (txt.Length == 3)
        {
            label3.transform.parent.gameObject.SetActive(true);
            label3.text = txt;
        }
        else
        {
            label4.transform.parent.gameObject.SetActive(true);
            label4.text = txt;
        }
    }
}
