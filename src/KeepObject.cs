using UnityEngine;

public class KeepObject : MonoBehaviour 
{
	// Use this for initialization
	void Start ()
    {
		// Survives scene loads; DontDestroyOnLoad only works on root objects.
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
