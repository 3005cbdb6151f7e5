/*
 * Counts collected pickups, dispatched by a type string, and plays each pickup's sound. A power-up
 * also switches on the effect that GameManager.CharacterHit checks to kill enemies on contact.
 */
using UnityEngine;

public class PickUpManager : MonoBehaviour
{
    private static PickUpManager _instance;
    private Character character;

    public int amountPowerUp { get; set; }
    public int amountCrystals { get; set; }
    public int amountCrystalsRunning { get; set; }
    public int amountCrystalsFlying { get; set; }

    void Awake()
    {
        amountPowerUp = 0;
        amountCrystals = 0;
        amountCrystalsRunning = 0;
        amountCrystalsFlying = 0;
        character = Character.Instance;
    }

    public static PickUpManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (PickUpManager)FindObjectOfType(typeof(PickUpManager));
            }

            return _instance;
        }
    }

    public void PickUps(string typePickUp)
    {
        // Strings other than the two exact, case-sensitive names are ignored without counting.
        if (typePickUp == "PowerUp")
        {
            PowerUp();
        }
        else if (typePickUp == "Crystal")
        {
            Crystal();
        }
    }


    private void PowerUp()
    {
        amountPowerUp++;
        AvatarChangesManager.EnableNaturesEssence();
        AudioControl.Instance.powerUpAudio.Play();
    }

    private void Crystal()
    {
        amountCrystals++;
        // Crystals always add to the total but add to a mode counter only when running or flying,
        // so in any other mode running plus flying falls short of the total.
        if (Character.Instance.mode == Character.Mode.Running)
        {
            amountCrystalsRunning++;
        }
        else if (Character.Instance.mode == Character.Mode.Flying)
        {
            amountCrystalsFlying++;
        }

        AudioControl.Instance.crystalAudio.Play();
    }
}
