/*
 * Drives one button in the skill picker that shows a skill as locked, free or already placed in
 * the deck. It reads the skill's data through SkillManager.instance, which the manager sets in its
 * own OnEnable. A click asks the manager to place the skill in the first free cell, and the
 * manager clears the selection again when the skill is removed from a cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillSelector : MonoBehaviour {

	public string id;
	public Image background, whiteBackground, icon;
	bool locked, selected;

	void OnEnable() {
		Init();
	}

	void Init() {
        // Skills that are not yet available show the lock and stop here. Others take their level
        // colour and icon, and show as selected if they already sit in a cell.
        if(SkillManager.instance.getSkill(id).available) {
		    background.color = SkillManager.instance.fillColors[SkillManager.instance.getSkill(id).level-1];
		    icon.sprite = SkillManager.instance.getSkill(id).icon;
            Selected(false);
        } else {
            Locked();
            return;
        }
		if (SkillManager.instance.getSkill(id).cellIndex > 0) {
			Selected(true);
		} else {
			Selected(false);
		}
    }

    void Locked() {
        icon.sprite = SkillManager.instance.iconLock;
        icon.color = new Color32(174,174,174,255);
        locked = true;
        selected = false;
    }

    public void Selected(bool state) {
		// A placed skill is dimmed to gray on a faint dark background. An unplaced one shows white
		// on its level colour.
		if(state) {
			icon.color = (new Color32(174,174,174,255));
			whiteBackground.color = (new Color32(174,174,174,255));
			background.color = (new Color32(0,0,0,45));
		} else {
			icon.color = (Color.white);
			whiteBackground.color = (Color.white);
			background.color = SkillManager.instance.fillColors[SkillManager.instance.getSkill(id).level-1];
		}
        selected = state;
        locked = false;
	}

	public void ClickOnSkill() {
        // Locked, already placed or unavailable skills only play the busy sound. The sound also
        // plays when no open, empty cell is left.
        if(locked == true || selected == true || SkillManager.instance.getSkill(id).available == false) {
			AudioController.instance.SkillBusy();
            return;
        }
		if (SkillManager.instance.CanBeInserted(id) == true) {
			AudioController.instance.SkillStart();
			Selected(true);
		} else {
			AudioController.instance.SkillBusy();
		}
	}
}
