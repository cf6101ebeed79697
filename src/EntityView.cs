/*
 * Reacts to the OnStateChange broadcast from EntityState. It first shows or hides the collider and
 * renderer using a state-name filter or a random chance. It then picks the view state matching the
 * current state name, or an unnamed first entry as default. After the frame ends, it applies the
 * start, wait or end material and animation for the timer phase.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Entity view class.
/// </summary>

[System.Serializable]
public class EntityViewState {
	
	// Default view state settings
	public string stateName;
	public bool updateMaterials = false;
	public Material startMaterial;
	public Material waitMaterial;
	public Material endMaterial;
	public bool updateAnimations = false;
	public AnimationClip startAnimation;
	public AnimationClip waitAnimation;
	public AnimationClip endAnimation;
	
}

public class EntityView : MonoBehaviour {
	
	public EntityViewState[] viewStates;
	
	// Visible parameters
	public int visibleChance;
	public string visibleStateName;
	
	// Internal params
	private EntityViewState currentViewState;
	private EntityState state;

	// Triggers

	private void OnStateChange(EntityState sender) {
		state = sender;
		// Contains matches substrings, so one value can list several states. Example: "grow,ripe"
		// shows the entity in "ripe" and hides it in "seed".
		if (visibleStateName != string.Empty && !visibleStateName.Contains(state.currentState.name)) {
			Hide();
		} else if (visibleChance != 0) {
			// Random.Range with integers returns 0 to 99, so visibleChance 30 shows about 30% of
			// the time. It rolls again on every OnStateChange, including timer phase flips.
			int chance = Random.Range(0, 100);
			if (chance < visibleChance) {
				Show();
			} else {
				Hide();
			}
		} else {
			Show();
		}
		ChangeViewState();
	}

	// Methods

	// Show
	public void Show() {
		if (collider) collider.enabled = true;
		if (renderer) renderer.enabled = true;
	}

	// Hide
	public void Hide() {
		if (collider) collider.enabled = false;
		if (renderer) renderer.enabled = false;
	}

	// Change view state
	private void ChangeViewState() {
		if (viewStates.Length == 0) return;
		currentViewState = null;
		foreach (EntityViewState viewState in viewStates) {
			if (viewState.stateName == state.currentState.name) {
				currentViewState = viewState;
				break;
			}
		}
		// Load first view state if not found for current state
		if (currentViewState == null && viewStates[0].stateName == string.Empty) {
			currentViewState = viewStates[0];
		}
		if (currentViewState != null) {
			StartCoroutine(UpdateMaterials());
		}
	}

	private IEnumerator UpdateMaterials() {
		if (currentViewState.updateMaterials || currentViewState.updateAnimations) {
			// It waits for the frame end before reading the state's timer flags.
			yield return new WaitForEndOfFrame();
			// Start is the first half of the timer (timerStarted), wait is the second half, and
			// end means no timer is running.
			if (state.timerOn) {
				if (state.timerStarted) {
					if (currentViewState.updateMaterials && currentViewState.startMaterial) {
						renderer.material = currentViewState.startMaterial;
					}
					if (currentViewState.updateAnimations && currentViewState.startAnimation) {
						animation.Play(currentViewState.startAnimation.name);
					}
				} else {
					if (currentViewState.updateMaterials && currentViewState.waitMaterial) {
						renderer.material = currentViewState.waitMaterial;
					}
					if (currentViewState.updateAnimations && currentViewState.waitAnimation) {
						animation.Play(currentViewState.waitAnimation.name);
					}
				}
			} else {
				if (currentViewState.updateMaterials && currentViewState.endMaterial) {
					renderer.material = currentViewState.endMaterial;
				}
				if (currentViewState.updateAnimations && currentViewState.endAnimation) {
					animation.Play(currentViewState.endAnimation.name);
				}
			}
			// OnViewChange is sent only when materials or animations are enabled for this view
			// state.
			gameObject.SendMessage("OnViewChange", SendMessageOptions.DontRequireReceiver);
		}
	}
}
