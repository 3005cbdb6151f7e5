/*
 * Editor-configured data for a purchasable item: its group, display name, description, icon
 * material and price.
 */
using UnityEngine;

public class ItemData:MonoBehaviour 
{
	public enum ItemGroup {Amulet,Glove,Mask,Fairy, ExtraLife, Boost1, Boost2, Boost3};
	
	public ItemGroup group;
	public string name;
	public string description;
	public Material icon;
	public float price;
}
