/*
 * Shows a start prompt five units in front of the camera, offset by startpos and turned to the
 * camera's rotation, and hides its renderer once HudStart.gameStarted becomes true.
 */
using UnityEngine;

public class HudStartText : MonoBehaviour {


    public GameObject character;
    public Vector3 startpos;

    // Use this for initialization
    void Start () {

        transform.rotation = Camera.main.transform.rotation;
        transform.position = startpos + Camera.main.transform.position + Camera.main.transform.forward * 5.0f;
        GetComponent<Renderer>().enabled = true;
    }

    // Update is called once per frame
    void Update()
    {

        if (HudStart.gameStarted)
        {
            GetComponent<Renderer>().enabled = false;
        }
    }
}
