/*
 * EntityStateType and EntityDropItem hold the per-state data that the entities table loader fills
 * in. EntityState runs each entity's state machine. currentTimer holds the Clocks time at which
 * the timer ends, with 0 meaning not yet evaluated and -1 meaning finished or none. Update polls
 * the timer, and UpdateState starts the timer, waits for an action, triggers a drop or advances.
 * ChangeState and NextState move between states, and each update broadcasts OnStateChange to
 * components such as EntityView.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Entity state.
/// </summary>

[System.Serializable]
public class EntityStateType {
	
	public string name;
	/// <summary>
	/// This duration is added to Clocks.time when the state starts.
	/// </summary>
	public int timer;
	public ItemPrice[] timerItems;
	public ItemPrice[] requiredItems;
	public EntityDropItem[] dropItems;
	/// <summary>
	/// 0 means the state advances after every drop.
	/// </summary>
	public int maxDrops;
	public string action;
	/// <summary>
	/// When positive, the state waits for a player action, and Drop also waits this many seconds.
	/// </summary>
	public float actionDelay;
	public Texture2D actionIcon;
	/// <summary>
	/// Empty means the next state in the array, and "destroy" removes the entity.
	/// </summary>
	public string nextState;
	public bool dropOnce;
	public string fxName = string.Empty;
		
}

[System.Serializable]
public class EntityDropItem {
	
	public string itemType;
	public int minCount = 1;
	public int maxCount = 1;
	public int chance = 100;

}

public class EntityState : MonoBehaviour {
	
	public string defaultState;

	[System.NonSerialized]
	public EntityStateType currentState;
	[System.NonSerialized]
	public long currentTimer;
	[System.NonSerialized]
	public int currentDrops = 0;
	[System.NonSerialized]
	public bool startTimer = false;
	[System.NonSerialized]
	public bool timerOn = false;
	[System.NonSerialized]
	public bool timerStarted = false;
	[System.NonSerialized]
	public bool timerStartedOld = false;
	/// <summary>
	/// While true, UpdateState does nothing.
	/// </summary>
	public bool frozen = false;
	
	public EntityStateType[] states;
	
	private bool destroy = false;

	/// <summary>
	/// States from the table type replace the inspector ones when set. Any failure, such as an
	/// unknown type or an empty state list, is logged instead of thrown.
	/// </summary>
	void Awake() {
		try {
			EntityType tmpType = Entities.GetEntityType(gameObject.name);
			if (tmpType.states != null) {
				states = tmpType.states;
			}
			currentState = GetStateByName(defaultState);
		} catch {
			Console.Error("Can't initialize " + gameObject.name + " entity"); 
		}
	}

	void Update() {
		CheckTimerStatus();
		if (timerOn) {
			// Because the test is strict, the timer ends on the first frame in which Clocks.time
			// passes the end time.
			if (currentTimer < Clocks.time) {
				TimerEnd();
				UpdateState();
			}
		}
	}

	public void CheckTimerStatus() {
		// Timer on
		if (currentTimer != 0 && currentTimer != -1) {
			timerOn = true;
		} else {
			timerOn = false;
		}
		// Timer started
		if (timerOn) {
			// timerStarted is true during the first half of the timer. Example: timer 100 ending
			// at 1100; at 1020, 80 > 50 gives true, and at 1060, 40 gives false.
			if ((currentTimer - Clocks.time) > (currentState.timer / 2)) {
				timerStarted = true;
			} else {
				timerStarted = false;
			}
			// Send message if timer started state updated
			if (timerStartedOld != timerStarted) {
				timerStartedOld = timerStarted;
				OnStateUpdate();
			}
		}
	}

	public void TimerEnd() {
		currentTimer = -1;
		timerOn = false;
	}

	public IEnumerator SpeedUp() {
		Effects.Spawn("magic", transform.position, 0f);
		yield return new WaitForSeconds(0.5f);
		TimerEnd();
		UpdateState();
	}

	public void UpdateState(bool action = false, bool success = false) {
		if (states.Length == 0 || destroy || frozen) return;
		// A fresh state (0) with a timer starts it. Without a timer but with an actionDelay, it
		// stays at 0 until an action arrives. Otherwise it is marked finished at once.
		if (currentTimer == 0) {
			if (currentState.timer > 0) {
				currentTimer = Clocks.time + currentState.timer;
			} else {
				if (currentState.actionDelay > 0) { // Wait for action
					if (action) {
						currentTimer = -1;
					}
				} else {
					currentTimer = -1;
				}
			}
		}
		// An action while the timer runs finishes it early on success; otherwise it opens the
		// speed-up button.
		if (timerOn && action) {
			if (success) {
				StartCoroutine(SpeedUp());
			} else {
				GuiActions.OnSpeedUpButton();
			}
		}
		if (currentTimer == -1) {
			// The checks run in order: required items, then drops, then action delay, and
			// otherwise the state advances immediately.
			if (currentState.requiredItems.Length > 0) {
				if (action) {
					if (success) {
						StartCoroutine(Drop());
					} else {
						Console.BroadcastToAll("OnEntityRequiredItems", this);
					}
				}
			} else if (currentState.dropItems.Length > 0) {
				if (action) {
					StartCoroutine(Drop());
				}
			} else if (currentState.actionDelay > 0) {
				if (action) {
					NextState();
				}
			} else {
				NextState();
			}
		}
		OnStateUpdate();
	}

	/// <summary>
	/// For usage-limited items, remaining uses are maxUsage minus usage. Example: maxUsage 10 and
	/// usage 7 leave 3, so requiring 4 gives false. It also gives false whenever the player has
	/// none of the item.
	/// </summary>
	public bool IsEnoughItems() {
		foreach (ItemPrice itemPrice in currentState.requiredItems) {
			if (itemPrice.GetPlayerItem().type.maxUsage != 0) { // Items with usage limit
				int currentItemCount = itemPrice.GetPlayerItem().type.maxUsage - itemPrice.GetPlayerItem().usage;
				if (currentItemCount < itemPrice.count) {
					return false;
				}
			} else { // Items counted by quantity
				if (itemPrice.count > itemPrice.GetPlayerItem().count) {
					return false;
				}
			}
			if (itemPrice.GetPlayerItem().count == 0) return false;
		}
		return true;
	}

	public void OnStateUpdate() {
		gameObject.BroadcastMessage("OnStateChange", this, SendMessageOptions.DontRequireReceiver);
	}

	public void ChangeState(string stateName) {
		if (states.Length == 0) return;
		// Drops reset only when switching to a different state, so Drop's re-entry into the same
		// state keeps the count.
		if (currentState.name != stateName) currentDrops = 0;
		currentState = GetStateByName(stateName);
		// Setting the timer to 0 makes UpdateState start or resolve the new state's timer.
		currentTimer = 0;
		timerStarted = false;
		timerStartedOld = false;
		UpdateState();
		
		PlayerQuests.UpdateQuestEntities(gameObject.name, stateName);
	}

	public void NextState() {
		if (currentState.fxName != string.Empty) {
			Effects.Spawn(currentState.fxName, transform.position, 1f);
		}
		if (currentState.nextState != string.Empty) {
			if (currentState.nextState == "destroy") {
				StartCoroutine(Destroy());
			} else {
				// A nextState equal to the current name leaves the state unchanged.
				if (currentState.nextState == currentState.name) return;
				ChangeState(currentState.nextState);
			}
		} else {
			// Counting from 1 leaves index just past the current state, and the last state wraps
			// to the first. Example: with 3 states, current 1 goes to 2, and current 2 gives 3,
			// which wraps to 0.
			int index = 1;
			foreach (EntityStateType stateType in states) {
				if (stateType == currentState) {
					break;
				}
				index++;
			}
			if (states.Length > index) {
				ChangeState(states[index].name);
			} else {
				ChangeState(states[0].name);
			}
		}
	}

	public EntityStateType GetStateByName(string stateName) {
		foreach (EntityStateType stateType in states) {
			if (stateType.name == stateName) {
				return stateType;
			}
		}
		// An unknown name falls back to the first state; with no states, indexing throws.
		return states[0];
	}

	public bool IsReadyForDrop() {
		if (!timerOn && currentState.dropItems.Length > 0) {
			return true;
		}
		return false;
	}

	public IEnumerator Drop(bool updateState = true) {
		// Listeners hear about the drop first, then the coroutine waits for the frame end and any
		// actionDelay seconds.
		Console.BroadcastToAll("OnEntityDrop", gameObject);
		yield return new WaitForEndOfFrame();
		if (currentState.actionDelay != 0) {
			yield return new WaitForSeconds(currentState.actionDelay);
		}

		// Example: with maxDrops 3, drops 1 and 2 re-enter the same state and restart its timer,
		// and drop 3 advances.
		currentDrops++;
		if (updateState) {
			if (currentState.maxDrops != 0) {
				if (currentDrops >= currentState.maxDrops) {
					NextState();
				} else {
					ChangeState(currentState.name);
				}
			} else {
				NextState();
			}
		}
		yield return new WaitForEndOfFrame();
	}

	public void OnSuccess(ItemPrice[] requiredItems) {
		// Remove required items
		foreach (ItemPrice itemPrice in requiredItems) {
			// An item is removed only when the player's level is at least minLevel and below
			// maxLevel.
			if (Player.GetLevel() < itemPrice.minLevel) continue;
			if (Player.GetLevel() >= itemPrice.maxLevel) continue;
			PlayerItems.RemoveItem(itemPrice.typeName, itemPrice.count);
		}
		// Update entity state
		UpdateState(true, true);
	}

	public IEnumerator Destroy() {
		// The flag stops later UpdateState calls during the effect.
		destroy = true;
		Effects.Spawn("destroy", transform.position, 1f);
		yield return new WaitForSeconds(0.2f);
		// Entity.Destroy on the same object receives this message.
		gameObject.SendMessage("Destroy");
	}
}
