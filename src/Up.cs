using UnityEngine;

/// <summary>
/// Completes when enough off-screen events have happened and the character is above a fixed height
/// at the moment of the check.
/// </summary>
public class Up : Mission {

    public int offScreenExpected;

    public override bool isDone(MissionManager.GameInfo gameInfo) {
        bool done = false;

        if (gameInfo.offScreen >= offScreenExpected) {
            // The height is read from the character singleton's live transform, not from gameInfo,
            // so only the position at check time counts.
            if (Character.Instance.myTransform.position.y > 10.44349) {
                done = true;
            }
        }

        if (done) {
            state = Mission.State.Completed;
        }
        return done;
    }
}
