/*
 * Shows the disk count as icons plus a +N label and the disk time as minutes and seconds, both
 * updated from messages. On enable it requests a fresh update through ForceUpdateRecordUI.
 */
using UnityEngine;

public class UIRecord : MonoBehaviour {
    public UILabel labelTime;
    public UILabel labelCount;
    public GameObject[] images;

    void OnEnable() {
        Messenger<int>.AddListener("UpdateDiskCountUI", UpdateDiskCountUI);
        Messenger<int>.AddListener("UpdateDiskTimeUI", UpdateDiskTimeUI);
        Messenger.Broadcast("ForceUpdateRecordUI", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    void OnDisable() {
        Messenger<int>.RemoveListener("UpdateDiskCountUI", UpdateDiskCountUI);
        Messenger<int>.RemoveListener("UpdateDiskTimeUI", UpdateDiskTimeUI);
    }

    void UpdateDiskCountUI(int diskCount) {
        for (int i = 0; i < images.Length; i++) {
            images[i].SetActive(false);
        }
        
        // Example: 3 disks with 5 images light the first three icons.
        for (int i = 0; i < images.Length && i < diskCount; i++) {
            images[i].SetActive(true);
        }

        if (diskCount < 5) {
            labelCount.text = string.Empty;
        }
        else {
            // Counts of five or more show the excess, so 7 gives +2 and 5 gives +0.
            labelCount.text = string.Format("+{0}", (diskCount - 5));
        }
    }

    void UpdateDiskTimeUI(int diskTime) {
        int min = diskTime / 60;
        int sec = diskTime % 60;
        // Example: 125 seconds gives 02:05.
        labelTime.text = string.Format("{0}:{1}", min.ToString("D2"), sec.ToString("D2"));
    }
}
