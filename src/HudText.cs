/*
 * Shows speed and altitude from ControllerMove's static fields on a text mesh that follows
 * VRControllerPose, turned 90 degrees about the controller's right axis, and lets the pause button
 * switch Time.timeScale between 0 and 1.
 */
using UnityEngine;
using Valve.VR;

public class HudText : MonoBehaviour
{
    private TextMesh text;

    //SteamVR Controls
    public SteamVR_Input_Sources handLeft;
    public SteamVR_Behaviour_Pose VRControllerPose;
    public SteamVR_Action_Boolean pause;

    bool paused = false;


    public Vector3 startpos;
    void Start()
    {
        text = GetComponent<TextMesh>();
    }

    // Update is called once per frame
    void Update()
    {
        if (pause.GetStateDown(handLeft))
        {
            paused = !paused;
        }
        if (paused)
        {
            // ゲームの停止
            Time.timeScale = (Mathf.Approximately(Time.timeScale, 0f) ? 1f : 0f);
            // Set back at once, so each press of pause toggles timeScale a single time instead of
            // every frame.
            paused = !paused;
            text.text = string.Format("velocity: {0:#000.00}, ", ControllerMove.velocity.magnitude) +
                                string.Format("altitude: {0:#000.00}\n", ControllerMove.height) +
                                "Application button to " + (Time.timeScale == 0 ? "unpause" : "pause" + "\n" +
                                "A button to boost");
        }


        transform.rotation = VRControllerPose.transform.rotation;
        transform.RotateAround(transform.position, VRControllerPose.transform.right, 90);
        //上は好きな文字から、相対位置を変更
        transform.position = VRControllerPose.transform.position;
    }

    /// <summary>
    /// FixedUpdate stops while timeScale is 0, so the text written in Update when pausing stays on
    /// screen until play resumes.
    /// </summary>
    void FixedUpdate()
    {
        text.text =
            string.Format("velocity: {0:#000.00}, ", ControllerMove.velocity.magnitude) +
            string.Format("altitude: {0:#000.00}\n", ControllerMove.height) +
            "Application button to " + (paused ? "unpause" : "pause" + "\n" +
            "A button to boost");
    }
}
