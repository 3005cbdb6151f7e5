using UnityEngine;

/// <summary>
/// Turns leaf particles on while the parent's CharacterController is grounded and off while
/// airborne.
/// </summary>
public class StepLeavesControl : MonoBehaviour
{
    CharacterController controller;
    public GameObject stepLeaves;
    ForestParticles particles;

    void Start()
    {
        // Needs a parent with a CharacterController and a stepLeaves object with ForestParticles.
        controller = transform.parent.GetComponent<CharacterController>();
        particles = stepLeaves.GetComponent<ForestParticles>();
    }

    void Update()
    {
        ControlStepLeavesEmit();
    }

    void ControlStepLeavesEmit()
    {
        if (controller.isGrounded)
        {
            particles.SetEmit(true);
        }
        else
        {
            // Called each airborne frame, which keeps the emit timer preset so leaves burst on the
            // first grounded frame.
            particles.SetEmit(false);
        }
    }
}
