/*
 * A process-wide hub of gameplay events, created on first access. Each Trigger method raises its
 * matching event only when there are subscribers, so raising with none does nothing. Handlers run
 * synchronously on the caller's thread. The hub is a plain class rather than a component, so it
 * outlives scenes, and subscribers must remove their own handlers.
 */
using System;
using UnityEngine;

namespace Zalmera
{
	using Controller;

public class EventManager {
	
	public delegate void NoParam();
	public delegate void BoolParam(bool state);
	public delegate void DraggableParam(Draggable item);
	public delegate void GameObjectParam(GameObject go);

	public event NoParam OnAnimSqueegeeBucketBubbles;
	public event NoParam OnAnimSpongeBucketBubbles;
	public event BoolParam OnAnimWaterBucketBubbles;
	public event DraggableParam OnSetToInitDraggable;
	public event GameObjectParam OnDropGameObject;
	public event Action<Zalmera.Model.Scene> OnChangeScene;
	public event Action<int> OnOpenCabinetDrawer;
	public event Action<bool> OnPlaceInsideCar;
	public event Action<PickController, bool> OnFishTable;
	public event BoolParam OnDeactivateHearts;

	static EventManager _instance;
	public static EventManager Instance {
		get {
			// The instance is created lazily without locking, so access is expected from a single
			// thread.
			if (_instance == null) { _instance = new EventManager (); }
			return _instance;
		}
	}

	/// <summary>
	/// Raises OnAnimSqueegeeBucketBubbles, with no arguments.
	/// </summary>
	public void TriggerAnimSqueegeeBucketBullles() {
		if (OnAnimSqueegeeBucketBubbles != null) {
			OnAnimSqueegeeBucketBubbles ();
		}
	}

	/// <summary>
	/// Raises OnAnimSpongeBucketBubbles.
	/// </summary>
	public void TriggerOnAnimSpongeBucketBullles() {
		if (OnAnimSpongeBucketBubbles != null) {
			OnAnimSpongeBucketBubbles ();
		}
	}

	/// <summary>
	/// Passes the Draggable through unchanged to subscribers.
	/// </summary>
	public void TriggerSetToInitDraggable(Draggable item) {
		if (OnSetToInitDraggable != null) {
			OnSetToInitDraggable (item);
		}
	}

	public void TriggerAnimWaterBucketBubbles(bool state) {
		if (OnAnimWaterBucketBubbles != null) {
			OnAnimWaterBucketBubbles (state);
		}
	}

	/// <summary>
	/// InputManager raises this when a picked object is released; UICharactersSlider uses it to
	/// hide a character that was dropped onto the slider.
	/// </summary>
	public void TriggerDropGameObject(GameObject go) {
		if (OnDropGameObject != null) {
			OnDropGameObject (go);
		}
	}

	// Scenes

	public void TriggerChangeScene(Model.Scene scene) {
		if (OnChangeScene != null) {
			OnChangeScene (scene);
		}
	}

	/// <summary>
	/// The index is forwarded unchanged; only subscribers give it meaning.
	/// </summary>
	public void TriggerOpenCabinetDrawer(int index) {
		if (OnOpenCabinetDrawer != null) {
			OnOpenCabinetDrawer (index);
		}
	}

	public void TriggerPlaceInsideCar(bool state) {
		if (OnPlaceInsideCar != null) {
			OnPlaceInsideCar (state);
		}
	}

	// Fish 

	public void TriggerFishTable(PickController pickController, bool action) {
		// Both the pick controller and the flag are forwarded together in one call.
		if (OnFishTable != null) {
			OnFishTable (pickController, action);
		}
	}

	// Hearts

	public void TriggerDeactivateHearts(bool state) {
		// Forwards the flag to every OnDeactivateHearts subscriber.
		if (OnDeactivateHearts != null) {
			OnDeactivateHearts (state);
		}
	}
}
}
