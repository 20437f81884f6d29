/*
 * Serves as the start menu. Start places this object just over five units in front of the camera,
 * keeps the character's rigidbody kinematic with its rotation frozen, randomly picks the snow and
 * lighting, and records the player and camera poses. Each frame, Update draws the controller
 * pointer and recentres the view when reset is pressed. Once the pointer ray is on this object and
 * start is released, it hides the menu and sets the static gameStarted flag that ControllerMove
 * and HudStartText poll.
 */
using System.Collections.Generic;
using UnityEngine;
using Valve.VR;

public class HudStart : MonoBehaviour
{
    public GameObject character;
    public Vector3 startpos;
    /// <summary>
    /// Static so other scripts can read it without a reference; ControllerMove.Update returns early
    /// while it is false.
    /// </summary>
    public static bool gameStarted = false;

    public ParticleSystem snow;
    public Light light;

    public LineRenderer line;

    //SteamVR Controls
    public SteamVR_Input_Sources handRight;
    public SteamVR_Action_Boolean start;
    public SteamVR_Action_Boolean reset;

    public SteamVR_Behaviour_Pose VRControllerPose;

    private Vector3 startscale;
    private Collider collider;

    public GameObject player;
    private Transform cameraTransform;
    private Vector3 startcampos;
    private Vector3 startplpos;

    private Vector3 startrot;
    private Vector3 startcamrot;

    // Use this for initialization
    void Start()
    {
        startscale = transform.localScale;
        collider = GetComponent<Collider>();

        transform.rotation = Camera.main.transform.rotation;
        transform.position = startpos + Camera.main.transform.position + Camera.main.transform.forward * 5.01f;
        // Kinematic keeps physics from moving the character before the game starts; Update clears
        // it when start is pressed.
        character.GetComponent<Rigidbody>().isKinematic = true;
        character.GetComponent<Rigidbody>().freezeRotation = true;

        // Each Random.value draw is an independent coin flip, so snow and the light scheme are
        // chosen separately.
        if (Random.value > 0.5f)
        {
            snow.enableEmission = true;//Set Snow Particles

        }
        else
        {
            snow.enableEmission = false;
        }

        // ランダムで色を変えてる
        if (Random.value > 0.5f)
        {
            light.color = new Color(0.33f, 0.33f, 0.5f);
            RenderSettings.skybox.SetColor("_Tint", new Color(0.1f, 0.1f, 0.18f));//Set Blue_ish Light
        }
        else
        {
            light.color = new Color(1.0f, 1.0f, 1.0f);
            RenderSettings.skybox.SetColor("_Tint", new Color(0.5f, 0.5f, 0.5f));//Set Normal Light
        }

        line.enabled = true;
        cameraTransform = Camera.main.transform;
        startplpos = player.transform.position;
        startcampos = cameraTransform.position;

        startrot = player.transform.eulerAngles;
        startcamrot = cameraTransform.eulerAngles;

        ResetHeadPosition();
    }

    // Update is called once per frame
    void Update()
    {
        List<Vector3> linePos = new List<Vector3>();
        Vector3 lineStart = VRControllerPose.transform.position;
        Vector3 forwardNormalized = VRControllerPose.transform.forward.normalized;
        // The drawn pointer is a fixed five-unit segment along the controller's forward axis,
        // while the hit test below reaches 100 units.
        Vector3 endPoint = lineStart + forwardNormalized * 5.0f;
        linePos.Add(lineStart);
        linePos.Add(endPoint);

        line.positionCount = linePos.Count;
        line.SetPositions(linePos.ToArray());

        // レイ投げてる//手の位置から投げる
        Ray ray = new Ray(VRControllerPose.transform.position,
                          VRControllerPose.transform.forward);

        if (reset.GetStateUp(handRight))
        {
            ResetHeadPosition();
        }

        // Restored every frame so the 1.3x enlargement below lasts only while the ray is on this
        // object.
        transform.localScale = startscale;

        RaycastHit hit;

        // ボタン押したらゲーム開始
        if (collider.Raycast(ray, out hit, 100))
        {
            transform.localScale = startscale * 1.3f;
            // GetStateUp is true only on the frame the button is released.
            if (start.GetStateUp(handRight))
            {
                transform.localScale = startscale;
                GetComponent<Renderer>().enabled = false;
                line.enabled = false;
                character.GetComponent<Rigidbody>().isKinematic = false;
                gameStarted = true;
            }
        }
    }

    void ResetHeadPosition()
    {
        player.transform.position = startplpos;
        player.transform.eulerAngles = startrot;

        float playerYaw = player.transform.eulerAngles.y;
        float cameraYaw = cameraTransform.eulerAngles.y;

        // Adding the player-minus-camera yaw turns the player by that difference: player yaw 0
        // with camera yaw 30 gives a new player yaw of -30.
        float yawDelta = playerYaw - cameraYaw;
        player.transform.eulerAngles = new Vector3(0, playerYaw + yawDelta, 0);

        Vector3 playerPos = player.transform.position;
        Vector3 cameraPos = cameraTransform.position;
        // The same shift for position: a player at the origin with the camera at (0.5, 1.7, 0.2)
        // is moved to (-0.5, -1.7, -0.2).
        Vector3 posDelta = playerPos - cameraPos;
        player.transform.position = playerPos + posDelta;
    }
}
