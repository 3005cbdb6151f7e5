using UnityEngine;

/// <summary>
/// Dialog shown when a mission is met; a Countdown on the same object hides it again.
/// </summary>
public class MissionCompleted : MonoBehaviour
{
    public SpriteText text;

    public void ShowDialog(Mission mission)
    {
        text.Text = mission.getName();
        gameObject.SetActiveRecursively(true);
    }
}
