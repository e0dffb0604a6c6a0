/*
 * Puts a message into its TextMeshPro text and makes that text object visible.
 */
using TMPro;
using UnityEngine;

public class BillboardWidget : MonoBehaviour
{
    public TextMeshPro textWithIcone;

    public void Fill(string a_msg)
    {
        textWithIcone.text = a_msg;
        textWithIcone.gameObject.SetActive(true);
    }
}
