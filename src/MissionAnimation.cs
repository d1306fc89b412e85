/*
 * Animates the mission list between rounds. Init or Update fill the UI slots with the previous
 * missions and hide their completed marks. Animate plays the marks of completed missions, toggles
 * those slots, swaps in the mission at the same index from the new list, toggles again and sets
 * done. Skip jumps straight to the final state. The UI list needs at least as many slots as there
 * are old missions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MissionAnimation : IAnimation
{
    public List<UIMission> missions;
    private List<Mission> newMissions;
    private List<Vector3> startPosition;

    public IAnimation Init(List<Mission> oldMissions)
    {
        startPosition = new List<Vector3>();

        for (int i = 0; i < oldMissions.Count; ++i)
        {
            missions[i].Mission = oldMissions[i];
            missions[i].completed.alpha = 0;

            // Skip restores the positions recorded here; Update doesn't refresh them.
            startPosition.Add(missions[i].transform.localPosition);
        }

        return this;
    }

    public IAnimation Update(List<Mission> oldMissions, List<Mission> newMissions)
    {
        int i = 0;
        for (; i < oldMissions.Count; ++i)
        {
            missions[i].Mission = oldMissions[i];
            missions[i].completed.alpha = 0;
        }

        // Slots beyond the old missions are hidden, so no stale entry shows.
        for (; i < missions.Count; ++i)
            missions[i].HideMission();

        this.newMissions = newMissions;
        done = false;

        return this;
    }

    public override IEnumerator Animate()
    {
        for (int i = 0; i < missions.Count; ++i)
        {
            UIMission ui = missions[i];

            // Missing or unfinished missions leave their slot untouched in every phase.
            if (!ui.Mission || !ui.Mission.Completed)
                continue;

            ui.completed.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
            ui.completed.SendMessage("Play", true, SendMessageOptions.DontRequireReceiver);
        }

        yield return new WaitForSeconds(0.8f);

        for (int i = 0; i < missions.Count; ++i)
        {
            UIMission ui = missions[i];

            if (!ui.Mission || !ui.Mission.Completed)
                continue;

            ui.SendMessage("Toggle", SendMessageOptions.DontRequireReceiver);
        }

        yield return new WaitForSeconds(1f);

        for (int i = 0; i < missions.Count; ++i)
        {
            UIMission ui = missions[i];

            if (!ui || !ui.Mission || !ui.Mission.Completed)
                continue;

            // A completed mission is replaced by the new one at the same index, or cleared when
            // the new list is shorter.
            ui.Mission = (newMissions.Count > i) ? newMissions[i] : null;

            ui.SendMessage("Toggle", SendMessageOptions.DontRequireReceiver);
        }

        yield return new WaitForSeconds(1f);

        done = true;
    }

    public override void Skip()
    {
        for (int i = 0; i < missions.Count; ++i)
        {
            UIMission ui = missions[i];

            // Every slot takes its new mission and empty slots are skipped; this needs
            // newMissions, which Update sets.
            ui.Mission = (newMissions.Count > i) ? newMissions[i] : null;

            if (!ui.Mission)
                continue;

            ui.SendMessage("ResetAndStop", SendMessageOptions.DontRequireReceiver);
            ui.completed.SendMessage("ResetAndStop", SendMessageOptions.DontRequireReceiver);

            // The mark shows at full alpha for missions that are already completed.
            ui.completed.alpha = ui.Mission.Completed ? 1 : 0;

            if (i < startPosition.Count)
                ui.transform.localPosition = startPosition[i];
        }

        done = true;
    }
}
