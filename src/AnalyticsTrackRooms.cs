/*
 * Once per second, unless the current analytics screen is "MainMenu" or "video-channel", finds the
 * child room nearest the main camera and logs that room's name as a Google Analytics screen. It
 * logs only when the nearest room changes. The room list is built once in Start and read on every
 * check.
 */
using UnityEngine;

public class AnalyticsTrackRooms : MonoBehaviour {

    private GameObject[] Rooms;
    private GameObject currentRoom;
    private float time = 1f;

    void Start () {
        // Snapshot of the direct children at Start; children added or removed later are not
        // tracked.
        Rooms = new GameObject[transform.childCount];
        for (int i = 0; i < transform.childCount; i++) {
            Rooms[i] = transform.GetChild(i).gameObject;
        }
    }

    // Update is called once per frame
    void Update () {
        // Counts down from 1 and resets, so the check runs about once per second rather than every
        // frame.
        time -= Time.deltaTime;
        if(time <= 0f) {
            time = 1f;
            switch (Zalmera.Controller.AnalyticsSendScreenHit.currentScreen) {
                case "MainMenu":
                case "video-channel": {
                    break;
                }
                default: {
                    // The large starting value lets the first room always become the nearest.
                    // Vector2.Distance ignores z, so only the x/y positions count.
                    float distance = 10000000000f;
                    GameObject nearest = null;
                    foreach (var item in Rooms) {
                        float localDistance = Vector2.Distance(Camera.main.transform.position, item.transform.position);
                        if (distance > localDistance) {
                            distance = localDistance;
                            nearest = item;
                        }
                    }
                    // Only a change of room is logged, so staying in one room sends a single hit.
                    // Any exception from logging is swallowed.
                    if (currentRoom != nearest) {
                        currentRoom = nearest;
                        try {
                            GoogleAnalyticsV4.Instance.LogScreen(currentRoom.name);
                        } catch {
                            //nothing
                        }
                    }
                    break;
                }
            }
        }
    }
}
