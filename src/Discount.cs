/*
 * Deactivates its object and children at start; Show and Hide turn the whole hierarchy on and off.
 */
using System.Xml.Serialization;
using UnityEngine;

public class Discount: MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        enabled = false;
        gameObject.SetActiveRecursively(false);
    }

    public void Show()
    {
        gameObject.SetActiveRecursively(true);
    }
    public void Hide()
    {
        gameObject.SetActiveRecursively(false);
    }
}
