/*
 * Runs a refill timer for one heart object: while the tracked heart is inactive, time accumulates
 * until it passes maxTime, 300 seconds, then the heart is shown again and the count restarts.
 */
using UnityEngine;

public class HeartsTiming : MonoBehaviour 
{
    private GameObject heart;
    private float time;
    private float maxTime = 300;

    void Start() 
    {
        heart = transform.GetChild(0).gameObject;
    }

    void Update() 
    {
        if (!heart.activeSelf) 
        {
            time += Time.deltaTime;

            if (time > maxTime) 
            {
                time = 0;
                heart.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Collects the current heart and swaps in an inactive clone as the tracked heart; time is not
    /// reset, so counting resumes from its current value.
    /// </summary>
    public void LoadHeart()
    {
        GameObject go = Instantiate(heart);
        go.SetActive(true);
        go.transform.position = heart.transform.position;
        go.transform.parent = heart.transform.parent;
        Zalmera.Heart script = go.GetComponent<Zalmera.Heart>();
        script.creationTime = Time.time;
        go.SetActive(false);
        heart.GetComponent<Zalmera.Heart>().ToCollect = true;
        heart.GetComponent<Zalmera.Heart>().GetComponent<BoxCollider2D>().enabled = false;
        heart.GetComponent<Zalmera.Heart>().Collect();
        heart = go;
    }
}
