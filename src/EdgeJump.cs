/*
 * Counts jumps started near a platform's end. Start subscribes OnMovePress to the HUD move-button
 * event and zeroes the counter. Each press while running and positioned measures the distance from
 * the character to the current platform's world end, and counts it when closer than distanceConst.
 */
using UnityEngine;

public class EdgeJump : MonoBehaviour
{
    private static EdgeJump _instance;

	public int edgeJumps;
    public float distanceConst = 1.5f;

    void Start()
    {
        HUD.OnMoveButtonAction += OnMovePress;
        edgeJumps = 0;
    }
	
    /// <summary>
    /// Lazily finds the scene's EdgeJump on first access and caches it; it stays null if none
    /// exists.
    /// </summary>
    public static EdgeJump Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (EdgeJump) FindObjectOfType(typeof (EdgeJump));
            }
            return _instance;
        }
    }

    private void OnMovePress(bool positioned)
    {

        // Presses in any other mode, such as flying, are ignored entirely.
        if (Character.Instance.mode != Character.Mode.Running)
            return;

        if (positioned)
        {
            float distance = Vector3.Distance(Character.Instance.myTransform.position,PlatformController.Instance.currentPlatform.WorldEnd());

            // Strictly less than: with the default 1.5, a press at exactly 1.5 units does not
            // count.
            if(distance < distanceConst)
            {
                edgeJumps++;
            }
        }
    }
}
