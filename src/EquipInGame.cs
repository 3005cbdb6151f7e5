/*
 * Base for equipment effects. Level is 1-based outside and the level field keeps the 0-based
 * index, so Level 1 means index 0. Active stores the level and shows the object.
 */
using UnityEngine;

public abstract class EquipInGame : MonoBehaviour {

    protected int level = 0;
    public int Level {
        get {
            return level + 1;
        }
        set {
            level = value - 1;
        }
    }
    
    public virtual void Active(int level) {
        Level = level;
        gameObject.active = true;         
    }

    public virtual void Desactive() {
        gameObject.active = false;
    }

    public bool Activated() {
        return gameObject.active;
    }
    
}
