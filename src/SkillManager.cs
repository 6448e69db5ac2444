/*
 * Runs a set of timed skills that sit in numbered deck cells, with their on-screen fill bars,
 * gray-outs, lock state and saved settings. On enable it loads each skill's and cell's saved
 * values from PlayerPrefs, or writes the inspector defaults when no key exists yet. On start it
 * draws the cells and places skills into them. Tapping a cell drives a coroutine chain: the skill
 * is turned on, runs for its duration, is turned off, then cools down. A cell index of 0 on a
 * skill means it sits in no cell. Several tweens carry string ids so that a game restart can kill
 * them and rebuild the deck.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SkillManager : MonoBehaviour {

    public static SkillManager instance;
    public Skill[] skills;
    public Cell[] cells;
    public Color[] fillColors;
    public Sprite iconLock, iconCircle;
    public Color colorLockIcon;
    public Animator rainFader;
    public ParticleSystem particleRain, particleSakura, particleEnableSuriken, particleDisableSuriken;
    public GameObject forceObj, surikenObj, ninjaObj, pandaObj;
    public WeaponController SurikenWeaponScript;
    public bool arrested, slowMotion;
    public int extraDuration, extraCast;
    public SkillSelector[] selectors;

    private void OnEnable() {
        instance = this;
        InitSkills();
    }

    private void Start() {
        CheckCellsAvailable();
        SkillsToCells();
    }

    /// <summary>
    /// Resets the run-time flags, then for each key either loads the saved value or saves the
    /// current one, so that on first launch the inspector values become the stored ones. The
    /// upgrade key is only created as 0 here and is not read.
    /// </summary>
    private void InitSkills() {
		foreach (Skill _skill in skills) {
			_skill.inProgress = false;
			_skill.inCast = false;
			string _skillKey_Available = _skill.name + "_available";
			string _skillKey_Duration = _skill.name + "_duration";
			string _skillKey_Cast = _skill.name + "_cast";
			string _skillKey_Upgrade = _skill.name + "_upgrade";
			if(PlayerPrefs.HasKey(_skillKey_Available)) {
				_skill.available = PlayerPrefs.GetInt(_skillKey_Available) == 1 ? true : false;
			} else {
				if (_skill.available) {
					PlayerPrefs.SetInt(_skillKey_Available, 1);
				} else {
					PlayerPrefs.SetInt(_skillKey_Available, 0);
				}
			}
			if(PlayerPrefs.HasKey(_skillKey_Duration)) {
				_skill.duration = PlayerPrefs.GetInt(_skillKey_Duration);
			} else {
				PlayerPrefs.SetInt(_skillKey_Duration, _skill.duration);
			}
			if(PlayerPrefs.HasKey(_skillKey_Cast)) {
				_skill.cast = PlayerPrefs.GetInt(_skillKey_Cast);
			} else {
				PlayerPrefs.SetInt(_skillKey_Cast, _skill.cast);
			}
			if (!PlayerPrefs.HasKey(_skillKey_Upgrade)) {
				PlayerPrefs.SetInt(_skillKey_Upgrade, 0);
			}
		}
		foreach (Cell _cell in cells) {
			string _cellKey_Available = "cell_" + _cell.index + "_available";
			if (PlayerPrefs.HasKey(_cellKey_Available)) {
				_cell.available = PlayerPrefs.GetInt(_cellKey_Available) == 1 ? true : false;
			} else {
				if (_cell.available) {
					PlayerPrefs.SetInt(_cellKey_Available, 1);
				} else {
					PlayerPrefs.SetInt(_cellKey_Available, 0);
				}
			}
			// Opened cells stop their icon animation and set the icon rotation back to zero.
			if(_cell.available == true && _cell.iconAnim != null) {
				_cell.iconAnim.enabled = false;
				_cell.iconImage.rectTransform.rotation = (Quaternion.Euler(0,0,0));
			}
		}
    }

    public void ActivateSkillFromCell(int index) {
		// In selection mode a tap edits the deck instead of firing: an occupied cell is cleared
		// and its selector is shown as unselected again, and a locked cell opens the purchase
		// popup.
		if(GameManager.instance.skillSelection == true) {
			if(EmptyCell(index) == false) {
                foreach(SkillSelector _sel in selectors) {
                    if(_sel.id == getSkill(index).name) {
                        _sel.Selected(false);	
                    }
                }
				RemoveSkillFromCell(index);
			}
			if(getCell(index).available == false) {
				ShopManager.instance.ShowBuyCellPopup(true);
			}
			AudioController.instance.SkillStart();
            return;
		}
		// A skill fires only if the cell holds one, the skill is neither running nor cooling down,
		// the cell is not arrested and the game is still going. Otherwise the busy sound plays.
		if(getSkill(index) != null && CanUse(index) == true && getCell(index).arrested == false && GameManager.instance.gameOver == false) {
			AudioController.instance.SkillStart();
			StartCoroutine(SkillLoop(index));
        } else {
			AudioController.instance.SkillBusy();
        }
    }

	/// <summary>
	/// The order matters: the skill runs for its duration, is switched off, and only then does the
	/// cooldown start. CanUse stays false through both phases because inProgress and then inCast
	/// are set.
	/// </summary>
	IEnumerator SkillLoop(int index) {
		yield return StartCoroutine(RunSkill(index));
		EndSkill(index);
		yield return StartCoroutine(CastSkill(index));
	}

	IEnumerator RunSkill(int index) {
		SkillOn(index);
		yield return new WaitForSeconds(GetDurationTime(index));
	}

	void EndSkill(int index) {
		SkillOff(index);
	}

	/// <summary>
	/// The cooldown bar fills from 0 to 1 over the cast time while the cell is grayed. When it
	/// ends, the gray is lifted only if the cell is not arrested, so an arrest that starts during
	/// the cooldown keeps the cell gray.
	/// </summary>
	IEnumerator CastSkill(int index) {
		SkillOff(index);
		getSkill(index).inCast = true;
		FillCell(index, GetCastTime(index), true);
		CellFillGrayScale(index, true);
		CellIconGrayScale(index, true);
		yield return new WaitForSeconds(GetCastTime(index));
		if(getCell(index).arrested == false) {
			CellFillGrayScale(index, false);
		}
		if(getCell(index).arrested == false) {
			CellIconGrayScale(index, false);
		}
		getCell(index).anim.Play("Unpressed");
		getSkill(index).inCast = false;
		// An Ace, once its cooldown ends, is swapped for a random other skill, and that skill then
		// starts its own cooldown.
		if(getSkill(index).name == "Ace") {
			ReplaceSkillFromAce(index);
		}
	}

	void SkillOn(int index) {
		FillCell(index, GetDurationTime(index), false);
		getSkill(index).inProgress = true;
		SpecificSkillOn(getSkill(index).name);
	}

	void SkillOff(int index) {
		getSkill(index).inProgress = false;
		SpecificSkillOff(getSkill(index).name);
	}

	/// <summary>
	/// In debug mode a fixed debug duration is used. Otherwise the Duration perk adds
	/// extraDuration, so a duration of 5 with extraDuration 2 gives 7 seconds.
	/// </summary>
	int GetDurationTime(int index) {
		if (GameManager.instance.debug) {
			return GameManager.instance.debugSkillDuration;
		} else {
			if (PerkManager.instance.getPerk("Duration").active) {
				return getSkill(index).duration + extraDuration;
			} else {
				return getSkill(index).duration;
			}
		}
	}

	/// <summary>
	/// The Cast perk shortens the cooldown: a cast of 10 with extraCast 3 gives 7 seconds. Debug
	/// mode uses the debug cast time instead.
	/// </summary>
	int GetCastTime(int index) {
		if (GameManager.instance.debug) {
			return GameManager.instance.debugSkillCast;
		} else {
			if (PerkManager.instance.getPerk("Cast").active) {
				return getSkill(index).cast - extraCast;
			} else {
				return getSkill(index).cast;
			}
		}
	}

    bool CanUse(int index) {
        if (getSkill(index).inCast || getSkill(index).inProgress) {
            return false;
        } else {
            return true;
        }
    }

    /// <summary>
    /// Matches a skill either by its cell index, when given an int, or by its name, when given a
    /// string, because the boxed argument is compared through Equals against both fields. It
    /// returns the first match in array order, or null.
    /// </summary>
    public Skill getSkill<T>(T param) {
        foreach (Skill _skill in skills) {
            if (_skill.cellIndex.Equals(param) || _skill.name.Equals(param)) {
                return _skill;
            }
        }
        return null;
    }

    Cell getCell(int index) {
        foreach (Cell _cell in cells) {
            if(_cell.index == index) {
                return _cell;
            }
        }
        return null;
    }

	void InsertSkillInCell(Cell cell, Skill skill) {
		cell.iconImage.sprite = skill.icon;
		// Skill levels start at 1, so level 1 takes fillColors[0]. The level must stay within 1 to
		// fillColors.Length.
		cell.fillImage.color = fillColors[skill.level-1];
		skill.cellIndex = cell.index;
	}

    void LockCell(Cell cell, bool lockIt) {
		if (lockIt) {
			cell.iconImage.sprite = iconLock;
			cell.iconImage.color = colorLockIcon;
		} else {
			cell.iconImage.sprite = iconCircle;
			cell.iconImage.color = Color.white;
		}
    }

    public void CheckCellsAvailable() {
        foreach (Cell _cell in cells) {
            if (_cell.available) {
				LockCell(_cell, false);
            } else {
				LockCell(_cell, true);
            }
        }
    }

	/// <summary>
	/// Showing makes every fill bar visible. Hiding keeps only the bars of open cells that hold a
	/// skill.
	/// </summary>
	public void ShowInActiveCells(bool show) {
        if (show) {
            foreach (Cell _cell in cells) {
                _cell.fillImage.gameObject.SetActive(true);
            }
        } else {
			foreach (Cell _cell in cells) {
                if (_cell.available) {
                    if (EmptyCell(_cell.index)) {
                        _cell.fillImage.gameObject.SetActive(false);
                    }
                } else {
					_cell.fillImage.gameObject.SetActive(false);
				}
			}
        }
	}

	// to UI when app start
    public void SkillsToCells() {
		// Clears the restart record, then puts each skill whose saved cell index is above 0 into
		// that cell.
		foreach (var _skill in skills) {
			_skill.cellIndexBeforeRestart = 0;
			if(_skill.cellIndex > 0) {
				InsertSkillInCell(getCell(_skill.cellIndex), _skill);
			}
		}
    }

	void CellFillGrayScale(int index, bool gray) {
		if (gray) {
			// The id lets RestartSkillsWithGameRestart kill this tween by name. The gray amount
			// moves to 1 over half a second.
			DOTween.To(() => getCell(index).fillGray._EffectAmount, x => getCell(index).fillGray._EffectAmount = x, 1f, 0.5f).SetId("Gray:1");
		} else {
			DOTween.To(() => getCell(index).fillGray._EffectAmount, x => getCell(index).fillGray._EffectAmount = x, 0f, 0.5f).SetId("Gray:2");
		}
	}

	void CellIconGrayScale(int index, bool gray) {
		if (gray) {
			DOTween.To(() => getCell(index).iconGray._EffectAmount, x => getCell(index).iconGray._EffectAmount = x, 1f, 0.5f).SetId("Gray:3");
		} else {
			DOTween.To(() => getCell(index).iconGray._EffectAmount, x => getCell(index).iconGray._EffectAmount = x, 0f, 0.5f).SetId("Gray:4");
		}
	}

	// bar fill
	void FillCell(int index, int time, bool fill) {
		if (fill) {
			// The bar is set to its start value first so that each tween runs a full 0 to 1 or 1
			// to 0 no matter where the last one stopped. The time is in seconds, the same as the
			// duration or cast time.
			getCell(index).fillImage.fillAmount = 0f;
			DOTween.To(() => getCell(index).fillImage.fillAmount, x => getCell(index).fillImage.fillAmount = x, 1f, time).SetId("Fill:1");
		} else {
			getCell(index).fillImage.fillAmount = 1f;
			DOTween.To(() => getCell(index).fillImage.fillAmount, x => getCell(index).fillImage.fillAmount = x, 0f, time).SetId("Fill:2");
		}
	}

	void ArrestCell(int index, bool arrest) {
		if (arrest) {
            getCell(index).arrested = true;
            getCell(index).arestedBorder.SetActive(true);
			getCell(index).arestedGrid.fillAmount = 0f;
			DOTween.To(() => getCell(index).arestedGrid.fillAmount, x => getCell(index).arestedGrid.fillAmount = x, 1f, 0.5f).SetId("Arrest:1");
		} else if (getCell(index).arrested == true) {
            getCell(index).arrested = false;
            getCell(index).arestedBorder.SetActive(false);
			getCell(index).arestedGrid.fillAmount = 1f;
			DOTween.To(() => getCell(index).arestedGrid.fillAmount, x => getCell(index).arestedGrid.fillAmount = x, 0f, 0.5f).SetId("Arrest:2");
		}
	}

	// use all cells present on the deck
	public void CastSelectedSkills() {
		// Records each skill's cell before the round so a restart can put skills back, and starts
		// every placed skill on a cooldown at once.
		foreach (Skill _skill in skills) {
			_skill.cellIndexBeforeRestart = _skill.cellIndex;
			_skill.inProgress = false;
			_skill.inCast = false;
			if (_skill.cellIndex > 0) {
				StartCoroutine(CastSkill(_skill.cellIndex));
			}
			SpecificSkillOff(_skill.name);
		}
	}

	void TurnOffSkills() {
		foreach (Skill _skill in skills) {
			SpecificSkillOff(_skill.name);
		}
		foreach (Cell _cell in cells) {
			CellFillGrayScale(_cell.index, false);
			CellIconGrayScale(_cell.index, false);
			_cell.fillImage.fillAmount = 1f;
		}
	}

    public void RestartSkillsWithGameRestart() {
		// Stops running skill and cooldown coroutines and any pending force activation before the
		// cells are rebuilt.
		StopAllCoroutines();
		CancelInvoke("EnableForceInvoke");
		// Tweens are killed and their Sequences that reference them are killed too. So, you need to use different ids.
		DOTween.Kill("Gray:1", false);
		DOTween.Kill("Gray:2", false);
		DOTween.Kill("Gray:3", false);
		DOTween.Kill("Gray:4", false);
		DOTween.Kill("Fill:1", false);
		DOTween.Kill("Fill:2", false);
		DOTween.Kill("Arrest:1", false);
		DOTween.Kill("Arrest:2", false);
		// Also lifts arrest so that TurnOffSkills can clear the gray on every cell.
		ArrestSkills(false);
		foreach (Skill _skill in skills) {
			// inserta en space vacios
			if (_skill.cellIndexBeforeRestart > 0 && _skill.cellIndex == 0) {
				RemoveSkillFromCell(_skill.cellIndexBeforeRestart);
				InsertSkillInCell(getCell(_skill.cellIndexBeforeRestart), _skill);
			}
		}
		// Every skill effect is switched off and every bar is set full and ungrayed. Rented cells
		// then lock again.
		TurnOffSkills();
        ResetRentedCell();
    }

	void ReplaceSkillFromAce(int index) {
		RemoveSkillFromCell(index);
		// Candidates are every skill except Ace that passes the SkillInCell check. Random.Range
		// with int bounds excludes the upper bound, so any list index can be picked.
		List<Skill> _possibleSkills = new List<Skill>();
		foreach (var _skill in skills) {
			if(_skill.name == "Ace" || SkillInCell(_skill.cellIndex)) {
				continue;
			} else {
				_possibleSkills.Add(_skill);
			}
		}
		InsertSkillInCell(getCell(index), _possibleSkills[Random.Range(0, _possibleSkills.Count)]);
		// The new skill gets no restart record, so a restart will not keep it in this cell.
		getSkill(index).cellIndexBeforeRestart = 0;
		StartCoroutine(CastSkill(index));
	}

	bool SkillInCell(int index) {
		foreach (var _cell in cells) {
			if(_cell.index == index) {
				return true;
			}
		}
		return false;
	}

    void RemoveSkillFromCell(int index) {
		getSkill(index).inProgress = false;
		getSkill(index).inCast = false;
		// Cell index 0 marks the skill as out of the deck. The cell shows the empty circle and a
		// gray fill.
		getSkill(index).cellIndex = 0;
		getCell(index).iconImage.sprite = iconCircle;
		getCell(index).fillImage.color = new Color32(174,174,174,255);
    }

    /// <summary>
    /// Places the skill into the first open, empty cell in array order and reports whether one was
    /// found. A true result means the deck has already changed.
    /// </summary>
    public bool CanBeInserted(string id) {
        foreach (var _cell in cells) {
            if (EmptyCell(_cell.index) && _cell.available) {
                InsertSkillInCell(_cell, getSkill(id));
                return true;
            }
        }
        return false;
    }

    bool EmptyCell(int index) {
        foreach (var _skill in skills) {
            if (_skill.cellIndex == index) {
                return false;
            }
        }
        return true;
    }

	public void ArrestSkills(bool state) {
        // The arrest sound plays only when the state actually changes.
        if(arrested != state) {
            AudioController.instance.SkillArrested();
        }  
        arrested = state;
        if (state) {
            // With the Under Arrest perk, the arrested flag is still set but no cell is grayed or
            // marked as arrested.
            if(PerkManager.instance.getPerk("Under Arrest").active) {
                return;
            }
			foreach (var _cell in cells) {
				CellFillGrayScale(_cell.index, true);
				CellIconGrayScale(_cell.index, true);
				ArrestCell(_cell.index, true);
			}
		} else {
			foreach (var _cell in cells) {
                ArrestCell(_cell.index, false);
			}
		}
	}

	void SpecificSkillOn(string name) {
		switch (name) {
			case "TimeDelay":
				slowMotion = true;
				AudioController.instance.FX_timeWarp();
				// Time.timeScale is tweened to 0.6 over one second. The off case tweens it back to
				// 1.
				DOTween.To(()=> Time.timeScale, x=> Time.timeScale = x, .6f, 1);
				break;
			case "Feathers":
				rainFader.Play("FadeShow");
				AudioController.instance.LoopRain(true);
				ParticleSystem.EmissionModule _rainMode = particleRain.emission;
				_rainMode.enabled = true;
				GameObject _vehicle = GameObject.FindGameObjectWithTag("Vehicle");
				if (_vehicle != null) {
					_vehicle.GetComponent<VehicleController>().MoveOut();
				}
				// Slows the game by one step, kept within 4 to 10: a speed of 4 stays 4, and a
				// speed of 7 becomes 6.
				GameManager.instance.gameSpeed = Mathf.Clamp(GameManager.instance.gameSpeed - 1, 4, 10);
				break;
			case "Sakura":
				AudioController.instance.LoopSakura(true);
				ParticleSystem.EmissionModule _sakuraMode = particleSakura.emission;
				_sakuraMode.enabled = true;
				// The force object turns on one second after the petals start. The delayed call is
				// cancelled by name on restart.
				Invoke("EnableForceInvoke", 1);
				break;
            case "Suriken":
                particleEnableSuriken.Play();
                surikenObj.SetActive(true);
                break;
			case "Lighting":
				ninjaObj.SetActive(true);
                break;
			case "Arrested":
				ArrestSkills(true);
				break;
			case "RandomGift":
				PerkManager.instance.SpawnRandomPerk();
				break;
            case "Panda":
                pandaObj.SetActive(true);
                break;
		}
	}

	void SpecificSkillOff(string name) {
		switch (name) {
			case "TimeDelay":
				slowMotion = false;
				DOTween.To(()=> Time.timeScale, x=> Time.timeScale = x, 1, 1);
				break;
			case "Feathers":
				rainFader.Play("FadeHide");
				AudioController.instance.LoopRain(false);
				ParticleSystem.EmissionModule _rainMode = particleRain.emission;
				_rainMode.enabled = false;
				GameObject _vehicle = GameObject.FindGameObjectWithTag("Vehicle");
                // With no vehicle present, this returns from the method instead of breaking out of
                // the switch, which is the same thing here because the switch is the last
                // statement.
                if(_vehicle == null) {
                    return;
                }
                VehicleController _vehicleController = _vehicle.GetComponent<VehicleController>();
				if (_vehicle != null && GameManager.instance.gameOver == false && _vehicleController.goingBorder == false) {
					// The vehicle is called back only if the game is still on, it is not already
					// heading to the border, and it is right of x = 0.
					if (_vehicle.transform.position.x > 0) {
						_vehicle.GetComponent<VehicleController>().MoveBack();
					}
				}
                break;
			case "Sakura":
				AudioController.instance.LoopSakura(false);
				ParticleSystem.EmissionModule _sakuraMode = particleSakura.emission;
				_sakuraMode.enabled = false;
				forceObj.SetActive(false);
				break;
            case "Suriken":
                // Runs the disable effect and clears bullets only if the shuriken object is still
                // showing, so a second off call does nothing.
                if(surikenObj.activeInHierarchy == true) {
                    particleDisableSuriken.Play();
                    SurikenWeaponScript.DisableAllBullets();
                    surikenObj.SetActive(false);
                }
                break;
			case "Lighting":
				ninjaObj.SetActive(false);
                break;
		}
	}

	void EnableForceInvoke() {
		forceObj.SetActive(true);
	}

    public void RentCell(int index) {
        // Renting costs 200 bones and sets the rent flag. Unlike PurchaseCell it writes no
        // PlayerPrefs key, so the cell is open only until ResetRentedCell locks it again.
        if(GameManager.instance.info_bones >= 200) {
            getCell(index).available = true;
            getCell(index).rent = true;
            getCell(index).iconAnim.enabled = false;
            getCell(index).iconImage.rectTransform.rotation = (Quaternion.Euler(0,0,0));
            LockCell(getCell(index), false);
            ShopManager.instance.ShowBuyCellPopup(false);
            GameManager.instance.info_bones -= 200;
            GameManager.instance.WriteBones(GameManager.instance.info_bones);
        } else {
            ShopManager.instance.ShowMessage(LocalizationManager.instance.GetLocalizedValue("msg_no_bones"));
        }
    }

    public void PurchaseCell(int index) {
        getCell(index).available = true;
        getCell(index).iconAnim.enabled = false;
        getCell(index).iconImage.rectTransform.rotation = (Quaternion.Euler(0,0,0));
        // Purchase is saved under the same key that InitSkills reads, so the cell stays open
        // across launches.
        PlayerPrefs.SetInt("cell_" + index + "_available", 1);
        LockCell(getCell(index), false);
    }

    /// <summary>
    /// Rented cells lock again on restart and give up any skill placed in them. Purchased cells
    /// are not rented and stay open.
    /// </summary>
    public void ResetRentedCell() {
        foreach (var _cell in cells) {
            if(_cell.rent == true) {
                if(EmptyCell(_cell.index) == false) {
                    RemoveSkillFromCell(_cell.index);
                }
                _cell.rent = false;
                _cell.available = false;
                _cell.iconAnim.enabled = true;
                LockCell(_cell, true);
            }
        }
    }
}
