/*
 * Survives scene loads until scene index 1 loads, then destroys itself; its destruction plays the
 * button sound and raises the in-game scene change event.
 */
using UnityEngine;

public class OnGameLoaded : MonoBehaviour 
{
    // Use this for initialization
	void Start () 
    {
        DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnLevelWasLoaded(int level)
    {
        if (level == 1)
        {
            print("game scene loaded");
            Destroy(this.gameObject);
        }
    }
    
    /// <summary>
    /// Runs on any destruction of this object, not just the one above.
    /// </summary>
    void OnDestroy()
    {
        Zalmera.SoundManager.Instance.Play(Zalmera.SoundManager.SoundType.Effect, "Button Press");

        Zalmera.EventManager.Instance.TriggerChangeScene(Zalmera.Model.Scene.Ingame);
        print("Script was destroyed");
    }
}
