// Plain stand-in for SteamVR's input: the example feeds the buttons and moves the poses.
using System.Collections.Generic;
using UnityEngine;

namespace Valve.VR;

/// <summary>Where an input comes from.</summary>
public enum SteamVR_Input_Sources
{
    Any,
    LeftHand,
    RightHand
}

/// <summary>A button on each hand; down and up are true only on the frame it changes.</summary>
public class SteamVR_Action_Boolean
{
    private readonly Dictionary<SteamVR_Input_Sources, (bool now, bool last)> held = new Dictionary<SteamVR_Input_Sources, (bool now, bool last)>();

    // The host says once a frame whether the hand holds the button.
    internal void Feed(SteamVR_Input_Sources source, bool down) => held[source] = (down, GetState(source));

    public bool GetState(SteamVR_Input_Sources source) => held.GetValueOrDefault(source).now;
    public bool GetStateDown(SteamVR_Input_Sources source) => held.GetValueOrDefault(source) == (true, false);
    public bool GetStateUp(SteamVR_Input_Sources source) => held.GetValueOrDefault(source) == (false, true);
}

/// <summary>A thumbstick.</summary>
public class SteamVR_Action_Vector2
{
}

/// <summary>A tracked hand, whose transform the host moves.</summary>
public class SteamVR_Behaviour_Pose : MonoBehaviour
{
}
