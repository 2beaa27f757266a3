/*
 * Unit checks for small standalone pieces: saved settings and their defaults, the network string
 * serializer, the scene singleton lookup, the on-screen log, two frame-driven visual components,
 * the avatar walk helper and a native handle wrapper. Each test builds only the objects it needs
 * after EngineHost is reset.
 */
using System;
using TMPro;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SmallPartsTests
{
    public SmallPartsTests() => EngineHost.Reset();

    [Fact]
    public void PersistentDataHasDefaultsAndKeepsWhatIsSaved()
    {
        // After a reset, sensitivity defaults to 1, the player counts as new and no login is
        // stored.
        Assert.Equal(1f, PersistentData.CameraSensitivity);
        Assert.True(PersistentData.IsPlayerFirstTimePlaying);
        Assert.False(PersistentData.HasLoginDetails);

        PersistentData.PlayerEmail = "ann@example.org";
        PersistentData.PlayerPassword = "secret";
        PersistentData.PlayerToChat = "Bob";
        PersistentData.IsPlayerFirstTimePlaying = false;

        // An email and a password together make HasLoginDetails true.
        Assert.True(PersistentData.HasLoginDetails);
        Assert.Equal("Bob", PersistentData.PlayerToChat.ToString());
        Assert.False(PersistentData.IsPlayerFirstTimePlaying);
    }

    [Fact]
    public void NetworkStringRoundTripsThroughTheBufferSerializer()
    {
        NetworkString sent = "Ann Lee";
        var writer = new BufferReaderWriter();
        sent.NetworkSerialize(new BufferSerializer<BufferReaderWriter>(writer));

        NetworkString received = default;
        // The reader is given the writer's bytes, so serializing into a default value must
        // reproduce the sent text.
        received.NetworkSerialize(new BufferSerializer<BufferReaderWriter>(new BufferReaderWriter(writer.ToArray())));

        Assert.Equal("Ann Lee", (string)received);
    }

    [Fact]
    public void NetworkSingletonIsFoundInTheSceneOrCreated()
    {
        Camera camera = new GameObject("Camera").AddComponent<Camera>();

        Assert.Same(camera, NetworkSingleton<Camera>.Instance);
        // With no Animator in the scene, Instance creates one on a new object named "_Animator".
        Assert.Equal("_Animator", NetworkSingleton<Animator>.Instance.gameObject.name);
    }

    [Fact]
    public void MarquintConsoleAppendsToTheLogText()
    {
        TMP_Text logText = new GameObject("LogText").AddComponent<TMP_Text>();
        new GameObject("Console").AddComponent<MarquintConsole>();

        MarquintConsole.Log("one");
        MarquintConsole.Log("two");

        // Each message is appended to the scene's LogText text after fixed leading spaces and a
        // line break, and the exact spacing is asserted.
        Assert.Equal("  " + " \n one" + " \n two", logText.text);
    }

    [Fact]
    public void VisualsFollowTimeAndKeepTheirRotation()
    {
        var go = new GameObject("Icon");
        // The object stays inactive until its fields are set, so the components start with them in
        // place.
        go.SetActive(false);
        Image image = go.AddComponent<Image>();
        AnimateScale animate = go.AddComponent<AnimateScale>();
        EngineHost.Set(animate, "_fromColor", new Color(0, 0, 0));
        EngineHost.Set(animate, "_toColor", new Color(1, 1, 1));
        AvatarShadow shadow = new GameObject("Shadow").AddComponent<AvatarShadow>();
        EngineHost.Set(shadow, "_targetRotation", new Vector3(90, 0, 0));
        shadow.transform.SetParent(go.transform);
        go.transform.rotation = Quaternion.Euler(0, 45, 0);
        go.SetActive(true);

        // After 31 frames the color is halfway from black to white, with red at 0.5.
        EngineHost.Frames(31);

        Assert.Equal(0.5f, image.color.r, 2);
        // The shadow keeps its 90-degree x rotation in world space despite the parent's 45-degree
        // yaw, so its forward points straight down.
        Assert.Equal(-1f, (shadow.transform.rotation * Vector3.forward).y, 3);
    }

    [Fact]
    public void AvatarAutoMoveDrivesTheChildAnimatorOnly()
    {
        var avatar = new GameObject("Avatar");
        Animator own = avatar.AddComponent<Animator>();
        var body = new GameObject("Body");
        body.transform.SetParent(avatar.transform);
        Animator child = body.AddComponent<Animator>();

        // Move(true) sets Walk on the child's animator and leaves the object's own animator
        // untouched.
        avatar.AddComponent<AvatarAutoMove>().Move(true);

        Assert.True(child.GetBool("Walk"));
        Assert.False(own.GetBool("Walk"));
    }

    [Fact]
    public void HandleWrappersPassTheirAddressAndZeroForNull()
    {
        // A null wrapper yields a zero handle, and a wrapper built on a pointer hands that same
        // pointer back.
        Assert.Equal(IntPtr.Zero, SWIGTYPE_p_p_vx_req_aux_get_mic_level.getCPtr(null).Handle);
        var wrapper = new SWIGTYPE_p_p_vx_req_aux_get_mic_level(new IntPtr(42), false);
        Assert.Equal(new IntPtr(42), SWIGTYPE_p_p_vx_req_aux_get_mic_level.getCPtr(wrapper).Handle);
    }
}
