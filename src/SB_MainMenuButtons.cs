/*
 * Runs the main-menu buttons. One component type sits on several button objects, and each instance
 * picks its role from its GameObject name, both in Awake and in OnMouseDown. Saved per-level
 * scores in PlayerPrefs, keyed by level name, decide which levels count as passed. The
 * CompleteTest instance owns the level arrays and copies them to the Training instance, while
 * Reset and OpenAll borrow its names. Levels sit in groups of four (indices 0–3, 4–7, 8–11, 12–15,
 * 16–19), and each group maps to its own scene root object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SB_MainMenuButtons : MonoBehaviour {

	/// <summary>
	/// Set only on the instance named Exit, in Awake, so only that instance can use it in its click
	/// handler.
	/// </summary>
	GameObject screenExit;

	public AudioClip click;

	public AudioClip trainingClick;

	/// <summary>
	/// Level names that also serve as PlayerPrefs keys and as child object names under the group
	/// scene roots. An empty entry marks a gap in its group.
	/// </summary>
	public string[] levelsNames;

	/// <summary>
	/// Runs parallel to levelsNames: a level counts as passed when its saved score is at least the
	/// value at the same index.
	/// </summary>
	public int[] lvlsTargetedScore;

	public int[] lvlsScoreInc;

	Animator trainingScene;

	Animator specialTestsScene;

	PLevels pLevels;

	/// <summary>
	/// Shared loop counter for every loop in this component. The CompleteTest click branch moves it
	/// forward to skip the rest of a group.
	/// </summary>
	int i;

	int k;

	public void Awake() {

		// Only the branch matching this object's name runs; the lookups after the chain run for
		// every instance.
		if(name == "Exit") {

			screenExit = transform.FindChild("Screen_Exit").gameObject;

			screenExit.SetActive(false);

			// Keeps the exit screen hidden until Exit is clicked, at a fixed local position
			// relative to this button.
			screenExit.transform.localPosition = new Vector3(0.02908688F, 3.240597F, -7);
		}
		else if(name == "CompleteTest") {

			(GameObject.Find("Training").GetComponent(typeof(SB_MainMenuButtons)) as SB_MainMenuButtons).lvlsTargetedScore = lvlsTargetedScore;

			// Gives each named level a saved score of 0 if it has none yet, so later GetInt reads
			// have a stored value. Existing progress is left as it is.
			for(i = 0; (i < levelsNames.Length); i++) {

				if((string.IsNullOrEmpty(levelsNames[i]) == false) && (PlayerPrefs.HasKey(levelsNames[i]) == false)) {

					PlayerPrefs.SetInt(levelsNames[i], 0);
				}
			}

			(GameObject.Find("Training").GetComponent(typeof(SB_MainMenuButtons)) as SB_MainMenuButtons).levelsNames = levelsNames;

			(GameObject.Find("Training").GetComponent(typeof(SB_MainMenuButtons)) as SB_MainMenuButtons).lvlsScoreInc = lvlsScoreInc;

			// Seeds the star total that the Training click writes into its Stars text.
			if(PlayerPrefs.HasKey("Stars") == false) {

				PlayerPrefs.SetInt("Stars", 0);
			}

			InitTargetedStars();
		}
		else if((name == "Reset") || (name == "OpenAll")) {

			// Reset and OpenAll carry no level list of their own and read the one set on the
			// CompleteTest object.
			levelsNames = (GameObject.Find("CompleteTest").GetComponent(typeof(SB_MainMenuButtons)) as SB_MainMenuButtons).levelsNames;
		}

		pLevels = GameObject.Find("pLevels").GetComponent(typeof(PLevels)) as PLevels;

		trainingScene = GameObject.Find("Training_Scene").GetComponent(typeof(Animator)) as Animator;

		specialTestsScene = GameObject.Find("SpecialTests_Scene").GetComponent(typeof(Animator)) as Animator;
	}

	public IEnumerator OnMouseDown() {

		// Tints the sprite pink for 0.15 seconds as press feedback. The coroutine then falls
		// through to the role-specific switch.
		if (name != "Screen_Exit") {

			(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = new Color(1F, 0.6F, 0.6F, 1F);

			yield return new WaitForSeconds(0.15F);

			(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = Color.white;
			
		}

		switch(name) {
		
			case "CompleteTest": {

				k = 0;

				// Only pLevels.pLevels is cleared here; targetedLvlsScore receives new entries
				// below without a clear.
				pLevels.pLevels.Clear();
			
				// Picks one level per group of four: the first level whose saved score is below
				// its target, or the last level of the group if all are passed. Setting i to the
				// group's last index makes the i++ start the next group. Example: in group 0–3, if
				// levels 0 and 1 meet their targets and level 2 does not, level 2 is pushed, i
				// becomes 3, and the loop resumes at 4.
				for(i = 0; (i < levelsNames.Length); i++) {

					if (string.IsNullOrEmpty(levelsNames[i]) == false) {

						if (PlayerPrefs.GetInt(levelsNames[i]) < lvlsTargetedScore[i]) {

							pLevels.pLevels.Push(levelsNames[i]);

							pLevels.targetedLvlsScore.Push(lvlsTargetedScore[i]);

							if(i >= 0 && i <= 3) {

								i = 3;
							}
							else if(i >= 4 && i <= 7) {

								i = 7;
							}
							else if(i >= 8 && i <= 11) {

								i = 11;
							}
							else if(i >= 12 && i <= 15) {

								i = 15;
							}
							else if(i >= 16 && i <= 19) {

								i = 19;
							}
						}
						else {

							// A passed level is pushed only when it closes its group, which is the
							// case where every earlier level in the group was also passed.
							if(i == 3 || i == 7 || i == 11 || i == 15 || i == 19) {

								pLevels.pLevels.Push(levelsNames[i]);

								pLevels.targetedLvlsScore.Push(lvlsTargetedScore[i]);
							}
						}
					}
					else {
					
						// An empty name pushes the previous entry instead, then skips to the
						// group's end.
						pLevels.pLevels.Push(levelsNames[i - 1]);

						pLevels.targetedLvlsScore.Push(lvlsTargetedScore[i - 1]);

						if(i >= 0 && i <= 3) {

							i = 3;
						}
						else if(i >= 4 && i <= 7) {

							i = 7;
						}
						else if(i >= 8 && i <= 11) {

							i = 11;
						}
						else if(i >= 12 && i <= 15) {

							i = 15;
						}
						else if(i >= 16 && i <= 19) {

							i = 19;
						}
					}
				}

				// Static flag on PLevels that records whether the run came from the test button
				// (false) or the training menu (true).
				PLevels.training = false;
				
				Camera.main.audio.PlayOneShot(click);
				
				// Loads the scene named by the first queued level.
				Application.LoadLevel(pLevels.pLevels[0] as string);
			}

			break;
		
			case "Training": {

				Collider2D trainingLvlButton = null;

				// Unlocks each training button whose level score meets its target. It enables the
				// collider so the button takes clicks and hides its Locked sprite; the group index
				// picks the scene root in the lookup path.
				for(i = 0; (i < levelsNames.Length); i++) {

					if(string.IsNullOrEmpty(levelsNames[i]) == false) {

						if(PlayerPrefs.GetInt(levelsNames[i]) >= lvlsTargetedScore[i]) {

							if(i >= 0 && i <= 3) {

								trainingLvlButton = GameObject.Find("Logic_Scene/" + levelsNames[i]).collider2D;

								trainingLvlButton.enabled = true;

								(trainingLvlButton.transform.Find("Locked").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
							}
							else if(i >= 4 && i <= 7) {

								trainingLvlButton = GameObject.Find("Visual_Scene/" + levelsNames[i]).collider2D;

								trainingLvlButton.enabled = true;

								(trainingLvlButton.transform.Find("Locked").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
							}
							else if(i >= 8 && i <= 11) {

								trainingLvlButton = GameObject.Find("Focus_Scene/" + levelsNames[i]).collider2D;

								trainingLvlButton.enabled = true;

								(trainingLvlButton.transform.Find("Locked").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
							}
							else if(i >= 12 && i <= 15) {

								trainingLvlButton = GameObject.Find("Math_Scene/" + levelsNames[i]).collider2D;

								trainingLvlButton.enabled = true;

								(trainingLvlButton.transform.Find("Locked").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
							}
							else if(i >= 16 && i <= 19) {

								trainingLvlButton = GameObject.Find("Memory_Scene/" + levelsNames[i]).collider2D;

								trainingLvlButton.enabled = true;

								(trainingLvlButton.transform.Find("Locked").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
							}
						}
					}
				}

				PLevels.training = true;

				(trainingScene.transform.Find("Stars/Txt").GetComponent(typeof(TextMesh)) as TextMesh).text = PlayerPrefs.GetInt("Stars") + string.Empty;
				
				// Sets the animator's Show parameter to 1 to bring in the training panel.
				trainingScene.SetInteger("Show", 1);
				
				Camera.main.audio.PlayOneShot(trainingClick);
			}

			break;

			
			case "SpecialTests": {

				specialTestsScene.SetInteger("Show", 1);
				
				Camera.main.audio.PlayOneShot(trainingClick);
			}

			break;

			case "Reset": {

				// Clears progress by setting every named level's score to 0, then relocks the
				// buttons through this instance's own Reset.
				for(i = 0; (i < levelsNames.Length); i++) {

					if (string.IsNullOrEmpty(levelsNames[i]) == false) {

						PlayerPrefs.SetInt(levelsNames[i], 0);
					}
				}

				Reset();
				
				Camera.main.audio.PlayOneShot(click);
			}

			break;

			case "OpenAll": {

				for(i = 0; (i < levelsNames.Length); i++) {

					if (string.IsNullOrEmpty(levelsNames[i]) == false) {

						// 5000 is written as every level's score, so levels pass wherever their
						// target is at most that. The unlock call goes to the Training instance,
						// whose levelsNames was copied from CompleteTest in Awake.
						PlayerPrefs.SetInt(levelsNames[i], 5000);
					}
				}

				(GameObject.Find("Training").GetComponent(typeof(SB_MainMenuButtons)) as SB_MainMenuButtons).OpenAll();
				
				Camera.main.audio.PlayOneShot(click);
			}

			break;

			case "Exit": {

				Camera.main.audio.PlayOneShot(click);

				screenExit.SetActive(true);

				// The short wait lets the click sound play and the exit screen show before the
				// application quits.
				yield return new WaitForSeconds(.7F);

				Application.Quit();
			}

			break;

			case "MoreGames": {

				AdsManager.Instance.ShowAds("MoreGames");
			}

			break;

			case "GoBack": {

				Camera.main.audio.PlayOneShot(click);

				// Shows the Loading object and enables its collider while the scene changes.
				GameObject.Find("Loading").collider2D.enabled = true;

				(GameObject.Find("Loading").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = true;

				// Destroys every PLevels object present before loading Main.
				Object[] allPLevels = GameObject.FindObjectsOfType(typeof(PLevels)) ;

				foreach ( PLevels level in allPLevels ) {

					GameObject.Destroy(level.gameObject) ;
				}

				Application.LoadLevel("Main");
			}
			break;
	
			case "Screen_Exit": {

				Application.Quit();
			}

			break;
		}
	}

	/// <summary>
	/// Unlocks every named level button without checking scores, using the same group-to-scene-root
	/// mapping as the Training click.
	/// </summary>
	public void OpenAll() {

		Collider2D trainingLvlButton = null;

		for(i = 0; (i < levelsNames.Length); i++) {

			if(string.IsNullOrEmpty(levelsNames[i]) == false) {

				if(i >= 0 && i <= 3) {

					trainingLvlButton = GameObject.Find("Logic_Scene/" + levelsNames[i]).collider2D;

					trainingLvlButton.enabled = true;

					(trainingLvlButton.transform.Find("Locked").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
				}
				else if(i >= 4 && i <= 7) {

					trainingLvlButton = GameObject.Find("Visual_Scene/" + levelsNames[i]).collider2D;

					trainingLvlButton.enabled = true;

					(trainingLvlButton.transform.Find("Locked").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
				}
				else if(i >= 8 && i <= 11) {

					trainingLvlButton = GameObject.Find("Focus_Scene/" + levelsNames[i]).collider2D;

					trainingLvlButton.enabled = true;

					(trainingLvlButton.transform.Find("Locked").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
				}
				else if(i >= 12 && i <= 15) {

					trainingLvlButton = GameObject.Find("Math_Scene/" + levelsNames[i]).collider2D;

					trainingLvlButton.enabled = true;

					(trainingLvlButton.transform.Find("Locked").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
				}
				else if(i >= 16 && i <= 19) {

					trainingLvlButton = GameObject.Find("Memory_Scene/" + levelsNames[i]).collider2D;

					trainingLvlButton.enabled = true;

					(trainingLvlButton.transform.Find("Locked").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// The reverse of OpenAll: disables each button's collider so it ignores clicks and shows its
	/// Locked sprite again.
	/// </summary>
	public void Reset() {

		Collider2D trainingLvlButton = null;

		for(i = 0; (i < levelsNames.Length); i++) {

			if(string.IsNullOrEmpty(levelsNames[i]) == false) {

				if(i >= 0 && i <= 3) {

					trainingLvlButton = GameObject.Find("Logic_Scene/" + levelsNames[i]).collider2D;

					trainingLvlButton.enabled = false;

					(trainingLvlButton.transform.Find("Locked").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = true;
				}
				else if(i >= 4 && i <= 7) {

					trainingLvlButton = GameObject.Find("Visual_Scene/" + levelsNames[i]).collider2D;

					trainingLvlButton.enabled = false;

					(trainingLvlButton.transform.Find("Locked").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = true;
				}
				else if(i >= 8 && i <= 11) {

					trainingLvlButton = GameObject.Find("Focus_Scene/" + levelsNames[i]).collider2D;

					trainingLvlButton.enabled = false;

					(trainingLvlButton.transform.Find("Locked").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = true;
				}
				else if(i >= 12 && i <= 15) {

					trainingLvlButton = GameObject.Find("Math_Scene/" + levelsNames[i]).collider2D;

					trainingLvlButton.enabled = false;

					(trainingLvlButton.transform.Find("Locked").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = true;
				}
				else if(i >= 16 && i <= 19) {

					trainingLvlButton = GameObject.Find("Memory_Scene/" + levelsNames[i]).collider2D;

					trainingLvlButton.enabled = false;

					(trainingLvlButton.transform.Find("Locked").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = true;
				}
			}
		}

	}

	/// <summary>
	/// Writes each level's target score into the TargetedStars text under its Locked child, so
	/// locked buttons show the score needed. It is called only from the CompleteTest branch of
	/// Awake.
	/// </summary>
	public void InitTargetedStars() {

		for(i = 0; (i < levelsNames.Length); i++) {

			if(string.IsNullOrEmpty(levelsNames[i]) == false) {

				// Indices above 19 match no group and are skipped, in this method as in the other
				// group chains.
				if(i >= 0 && i <= 3) {

					(GameObject.Find("Logic_Scene").transform.Find(levelsNames[i] + "/Locked/TargetedStars/Txt").GetComponent(typeof(TextMesh)) as TextMesh).text = lvlsTargetedScore[i] + string.Empty;
				}
				else if(i >= 4 && i <= 7) {

					(GameObject.Find("Visual_Scene").transform.Find(levelsNames[i] + "/Locked/TargetedStars/Txt").GetComponent(typeof(TextMesh)) as TextMesh).text = lvlsTargetedScore[i] + string.Empty;
				}
				else if(i >= 8 && i <= 11) {

					(GameObject.Find("Focus_Scene").transform.Find(levelsNames[i] + "/Locked/TargetedStars/Txt").GetComponent(typeof(TextMesh)) as TextMesh).text = lvlsTargetedScore[i] + string.Empty;
				}
				else if(i >= 12 && i <= 15) {

					(GameObject.Find("Math_Scene").transform.Find(levelsNames[i] + "/Locked/TargetedStars/Txt").GetComponent(typeof(TextMesh)) as TextMesh).text = lvlsTargetedScore[i] + string.Empty;
				}
				else if(i >= 16 && i <= 19) {

					(GameObject.Find("Memory_Scene").transform.Find(levelsNames[i] + "/Locked/TargetedStars/Txt").GetComponent(typeof(TextMesh)) as TextMesh).text = lvlsTargetedScore[i] + string.Empty;
				}
			}
		}
	}


}
