/*
 * Chooses which attack skill the avatar uses and gives static entry points to in-game effects. On
 * Awake it reads the equipped item from the inventory and turns on the matching skill.
 * SelectAttackWeapon later picks between the touch and dash skills from the character's mode and
 * that same cached item. The static helpers reach the scene instance through the lazy Instance
 * lookup, so they need an AvatarChangesManager in the scene.
 */
using UnityEngine;

public class AvatarChangesManager : MonoBehaviour {

    private static AvatarChangesManager _instance;
    public ReviveEffect reviveEffect;
    public GameObject visualHit;
    public AvatarChange naturesEssence;
    public NaturesTouch naturesTouch;
    public EquipInGame naturesDash;
    public EquipInGame tribalMask;
    public EquipInGame startingBoost;
    private EquipmentItemData equippedEquipment;

    /// <summary>
    /// The first access searches the scene and caches the result. If none exists, FindObjectOfType
    /// gives null and the static helpers below will throw.
    /// </summary>
    public static AvatarChangesManager Instance {
        get {
            if (_instance == null)
                _instance = FindObjectOfType(typeof(AvatarChangesManager)) as AvatarChangesManager;
            return _instance;
        }
    }

    void Awake() {
        ActiveEquippedItem();
    }

    void ActiveEquippedItem() {
        equippedEquipment = InventoryDispatcher.getEquippedEquipment();
        // A Unity object converts to false when it is null or destroyed, so with no equipment the
        // base touch skill is enabled at level 0.
        if(!equippedEquipment) {
            NaturesTouch.Instance.EnableSkill(0);
            return;
        }
        // Glove enables touch at the item's level. Amulet only activates the dash, and touch is
        // not enabled in that branch. Mask activates the mask and level-0 touch. Any other group
        // enables nothing.
        switch(equippedEquipment.group){
            case ItemData.ItemGroup.Glove:
                NaturesTouch.Instance.EnableSkill(equippedEquipment.level);
                break;
            case ItemData.ItemGroup.Amulet:
                NaturesDash.Instance.Active(equippedEquipment.level);
                break;
            case ItemData.ItemGroup.Mask:
                tribalMask.Active(equippedEquipment.level);
                NaturesTouch.Instance.EnableSkill(0);
                break;
        }
    }

    public void DisableChanges() {
        DisableNaturesEssence();
    }


    /// <summary>
    /// Flying mode always gets level-0 touch. Otherwise an amulet selects the dash at its level.
    /// Any other equipped item, mask included, passes its own level to touch, and no item gives
    /// level 0.
    /// </summary>
    public void SelectAttackWeapon() {
        if(Character.Instance.mode == Character.Mode.Flying) {
            EnableNaturesTouch(0);
            return;
        }

        if(equippedEquipment && equippedEquipment.group == ItemData.ItemGroup.Amulet) {
            EnableNaturesDash(equippedEquipment.level);
            return;
        }

        EnableNaturesTouch(equippedEquipment? equippedEquipment.level : 0);
    }

    /// <summary>
    /// Each enabler switches the other skill off, so only one attack listens at a time.
    /// </summary>
    private void EnableNaturesTouch(int level) {
        NaturesTouch.Instance.EnableSkill(level);
        NaturesDash.Instance.Desactive();
    }

    private void EnableNaturesDash(int level) {
        NaturesTouch.Instance.DisableSkill();
        NaturesDash.Instance.Active(level);
    }


    public static void EnableVisualHit() {
        AvatarChangesManager.Instance.visualHit.active = true;        
    }

    #region Natures Essence
    public static bool NaturesEssenceEnabled() {
        return AvatarChangesManager.Instance.naturesEssence.active;
    }

    public static void DisableNaturesEssence() {
        AvatarChangesManager.Instance.naturesEssence.Disable();
    }
    public static void EnableNaturesEssence() {
        AvatarChangesManager.Instance.naturesEssence.Enable();
    }

    /// <summary>
    /// The cast assumes the naturesEssence field holds a NaturesEssence; any other AvatarChange
    /// throws InvalidCastException.
    /// </summary>
    public static void EnableNaturesEssence(float lifeTime) {
        NaturesEssence naturesEssence = (NaturesEssence) AvatarChangesManager.Instance.naturesEssence;
        naturesEssence.Enable(lifeTime);
    }

    #endregion

    public static void EnableExtraLife(int newLive) {
        LifeManager.Instance.SetMaxLife(newLive);
    }

    public static void EnableStartingBoost(int level) {        
        Instance.startingBoost.Active(level);
    }   

    /// <summary>
    /// With useNow set and a continue available, it spends one fairy item, saves the profile,
    /// revives and clears the flag. In every other case, including useNow with no continue held, it
    /// grants a continue.
    /// </summary>
    public static void EnableContinue(bool useNow) {
        
        if(useNow && LifeManager.Instance.hasContinue) {
            HUDConsumableItensControl.Instance.GetFairyItem().count--;
            Profile.Save();
            GameManager.Revive();
            LifeManager.Instance.hasContinue = false;
        } else {
            LifeManager.Instance.hasContinue = true;
        }    
    }

}
