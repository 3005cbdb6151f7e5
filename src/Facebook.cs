/*
 * Opens a fixed web page through Unity's Application.OpenURL when OpenFacebookPage is called.
 */
using System.Xml.Serialization;
using UnityEngine;

public class Facebook : MonoBehaviour
{
    public void OpenFacebookPage()
    {
        Application.OpenURL("http://www.facebook.com/renvovel");
    }
}
