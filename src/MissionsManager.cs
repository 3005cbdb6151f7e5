/*
 * Builds the mission screen list. Start logs a screen event and fetches all missions. It sizes the
 * scroll list's scene items to match. For each mission it instantiates the row prefab, fills its
 * name, description and icon, and ticks the checkbox for completed missions. The list is enabled
 * only after every slot is filled.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionsManager : MonoBehaviour
{

    /// <summary>
    /// Row prefab; it must have children named Name, Description and Checkbox.
    /// </summary>
    public Transform prefab;
    public UIScrollList scrollList;

    void Start()
    {
        FlurryAgent.logEvent("Mission screen", false);

        List<Mission> missions = MissionDispatcher.getAllMissions();
        // One slot per mission, replacing any items already assigned to the list.
        scrollList.sceneItems = new GameObject[missions.Count];

        for (int i = 0; i < missions.Count; i++)
        {

            Transform gameObjectItem = (Transform)Instantiate(prefab, Vector3.zero, Quaternion.identity);
            SpriteText missionName = gameObjectItem.FindChild("Name").GetComponent<SpriteText>();
            SpriteText description = gameObjectItem.FindChild("Description").GetComponent<SpriteText>();
            Transform checkbox = gameObjectItem.FindChild("Checkbox");


            missionName.Text = missions[i].getName();
            description.Text = missions[i].getDescription();
            // The checkbox renderer shows the mission group's icon rather than a plain box.
            checkbox.renderer.material = missions[i].getIcon();

            if (missions[i].state == Mission.State.Completed)
            {
                checkbox.GetComponent<Checkbox>().Check();
            }

            scrollList.sceneItems[i] = gameObjectItem.gameObject;
        }
        // Enabled last so the list first sees a fully populated item array.
        scrollList.enabled = true;
    }

}
