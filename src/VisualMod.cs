/*
 * Defines visual changes for a character object that can be swapped on and off. Each subclass
 * captures the material's default texture or shader in Start, Apply puts its replacement on, and
 * Disapply restores the captured default.
 */
using UnityEngine;

public abstract class VisualMod : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before Start runs, because both subclasses read its renderer there.
    /// </summary>
    protected GameObject character;
    public GameObject Character
    {
        get
        {
            return character;
        }
        set
        {
            character = value;
        }
    }

    public abstract void Apply();
    public abstract void Disapply();
}

[System.Serializable]
public class TextureVisualMod : VisualMod
{
    protected Texture defaultTexture;

    [SerializeField]
    protected Texture newTexture;
    public Texture NewTexture {
        get { return newTexture; }
        set { newTexture = value; }
    }

    void Start()
    {
        // Captures the default once, so an Apply before Start would leave the replacement recorded
        // as the default.
        defaultTexture = character.renderer.material.mainTexture;
    }


    public override void Apply()
    {
        // Reading renderer.material gives this renderer its own material instance, so other
        // objects that share the material are not changed.
        character.renderer.material.mainTexture = newTexture;
    }

    public override void Disapply()
    {
        character.renderer.material.mainTexture = defaultTexture;
    }
    
}

[System.Serializable]
public class ShaderVisualMod : VisualMod
{
    protected Shader defaultShader;

    [SerializeField]
    protected Shader newShader;
    public Shader NewShader
    {
        get { return newShader; }
        set { newShader = value; }
    }


    void Start()
    {
        defaultShader = character.renderer.material.shader;
    }

    public override void Apply()
    {
        character.gameObject.renderer.material.shader = newShader;
    }

    public override void Disapply()
    {
        character.gameObject.renderer.material.shader = defaultShader;
    }
}
