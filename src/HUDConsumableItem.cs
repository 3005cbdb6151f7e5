/*
 * Base for a HUD button that spends a bought item. The button slides toward a target position and
 * shows the remaining count. Each count change is saved to the profile, and using the item while
 * allowed calls the subclass ItemEffect.
 */
using UnityEngine;

public abstract class HUDConsumableItem : MonoBehaviour
{
	[HideInInspector]
	public ConsumableItemData itemData;
	
	protected UIStateToggleBtn button;
	protected SpriteText text;
	protected Transform myTransform;
	protected BoxCollider boxCollider;
	protected Vector3 toPosition;
	protected bool playable = true;

	public abstract void ItemEffect ();

	public bool Playable {
		get {
			return playable;
		}
		set {
			if(!boxCollider) {
				boxCollider = button.GetComponent<BoxCollider>();
			}
			if(boxCollider) {
				boxCollider.enabled = value;
			}
			if(!value) {
				button.DisableMe();
			}
			playable = value;
		}
	}

	/// <summary>
	/// The item counts as visible once it is within 0.5 units of its target. Setting the property
	/// only moves the target height to the controller's show or hide position.
	/// </summary>
	public bool Visible {
		get {
			return (Vector3.Distance(myTransform.position, toPosition) < 0.5f);
		}
		
		set {
			toPosition.y = value ? HUDConsumableItensControl.Instance.showPosition
								: HUDConsumableItensControl.Instance.hidePosition;
		}
	}

	public float Alignment {
		set {
			toPosition.x = value;
		}
	}

	/// <summary>
	/// The getter parses the label text, so the decrement in ConsumeItem reads the shown count,
	/// subtracts one and writes the result to both the item data and the label. Reaching zero makes
	/// the item unplayable.
	/// </summary>
	public int Amount {
		get {
			return System.Convert.ToInt32(text.Text);
		}

		set {
            itemData.count = value;
            Profile.Save();

			text.Text = value.ToString();
			if(value <= 0) {
				Playable = false;
			}
		}
	}

	private void Awake ()
	{
		button = gameObject.GetComponentInChildren<UIStateToggleBtn>();
		text = gameObject.GetComponentInChildren<SpriteText>();

		myTransform = transform;

		Visible = false;
		toPosition.z = 3.0f;
	}

	private void Update ()
	{
		if(GameManager.isPaused()) {
			return;
		}

		myTransform.position = Vector3.Lerp(myTransform.position, toPosition,
											HUDConsumableItensControl.Instance.moveSpeed * Time.deltaTime);
	}

	public void BoughtItem (int amount)
	{
		if(amount <= 0) {
			return;
		}

		Amount = amount;
		Visible = true;
		if(!Playable)
        {
			Playable = true;
		}
	}

	public void ConsumeItem ()
	{
		if(!playable || !AllowToUse()) {
			return;
		}

		Amount--;
		ItemEffect();
	}

	public virtual bool AllowToUse ()
	{
		if(Character.Instance.mode != Character.Mode.Running) {
			return false;
		}

		return true;
	}
}
