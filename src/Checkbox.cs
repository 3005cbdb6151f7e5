/*
 * Shows or hides the renderer of the child named Check. Each call looks the child up again, so
 * Check and Uncheck also work when called before Start.
 */
using System.Xml.Serialization;
using UnityEngine;

public class Checkbox : MonoBehaviour
{
    private Transform check;
	
    // Use this for initialization
    void Start()
    {
        check = transform.FindChild("Check");
    }

    public void Check()
    {
        check = transform.FindChild("Check");
        check.renderer.enabled = true;
    }

    public void Uncheck()
    {
        check = transform.FindChild("Check");
        check.renderer.enabled = false;
    }
}
