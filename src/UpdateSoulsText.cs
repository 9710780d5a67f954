using UnityEngine;
using UnityEngine.UI;

public class UpdateSoulsText : MonoBehaviour {

    Text Souls;

    // Use this for initialization
    void Start () {
        Souls = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update () {
        // Refreshes every frame so soul changes from anywhere show without needing an event.
        Souls.text = SaveData.Instance.Soul.ToString();
    }
}
