/*
 * Gives managed code typed, opaque handles to native pointers: each class stores one raw address
 * inside a HandleRef and hands it back only through its static getCPtr helper. A pointer enters
 * through the internal constructor, stays unchanged in the private field, and leaves through
 * getCPtr when it is passed to a native call. The classes share no state with one another, and
 * none has members for reading or writing the memory behind the address. Nothing here frees that
 * memory, and the only order of calls is that a wrapper must be constructed before its pointer can
 * be asked for.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Each pointer kind gets its own class, so the compiler rejects passing one kind of handle where
/// another is expected, even though every class here has the same layout.
/// </summary>
public class SWIGTYPE_p_p_vx_req_aux_deactivate_account {
  /// <summary>
  /// Pairs this wrapper with the native address. It is assigned only in the constructors, so the
  /// address stays fixed for the life of the instance.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The futureUse flag is accepted but never read, and cPtr is not checked, so IntPtr.Zero or any
  /// other value is wrapped as it is.
  /// </summary>
  internal SWIGTYPE_p_p_vx_req_aux_deactivate_account(IntPtr cPtr, bool futureUse) {
    // Passing this as the HandleRef wrapper keeps the object reachable while a platform invoke
    // call that receives the handle is running, so the wrapper cannot be collected partway through
    // that call.
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Only derived classes can call this. It leaves the instance holding a zero address with no
  /// wrapper object attached.
  /// </summary>
  protected SWIGTYPE_p_p_vx_req_aux_deactivate_account() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  /// <summary>
  /// Lets native call sites accept a null wrapper: the caller gets a zero handle instead of a
  /// NullReferenceException.
  /// </summary>
  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_aux_deactivate_account obj) {
    // Example: getCPtr(null) yields Handle == IntPtr.Zero and Wrapper == null. For a live
    // instance, the stored HandleRef is a struct, so a copy of it is returned.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
/// <summary>
/// There is no finalizer or Dispose, so dropping a wrapper leaves the native memory at its address
/// untouched.
/// </summary>
public class SWIGTYPE_p_p_vx_req_aux_diagnostic_state_dump {
  private HandleRef swigCPtr;

  /// <summary>
  /// Example: building with IntPtr.Zero gives Handle zero but Wrapper set to the instance, unlike
  /// getCPtr(null), whose Wrapper is null. Native code sees the same zero address in both cases.
  /// </summary>
  internal SWIGTYPE_p_p_vx_req_aux_diagnostic_state_dump(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_aux_diagnostic_state_dump() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  /// <summary>
  /// The method is static rather than an instance method, so a null argument can be handled without
  /// being dereferenced.
  /// </summary>
  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_aux_diagnostic_state_dump obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
/// <summary>
/// Equals and GetHashCode are not overridden, so two wrappers around the same address compare as
/// different objects.
/// </summary>
public class SWIGTYPE_p_p_vx_req_aux_get_capture_devices {
  private HandleRef swigCPtr;

  /// <summary>
  /// Because the constructor is internal, code outside this assembly cannot turn an arbitrary
  /// IntPtr into this type.
  /// </summary>
  internal SWIGTYPE_p_p_vx_req_aux_get_capture_devices(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A subclass built this way looks like a null argument at native call sites, because getCPtr
  /// then returns a zero handle.
  /// </summary>
  protected SWIGTYPE_p_p_vx_req_aux_get_capture_devices() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_aux_get_capture_devices obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
/// <summary>
/// No member exposes the address publicly. Reading it takes getCPtr, which is reachable only from
/// inside the assembly.
/// </summary>
public class SWIGTYPE_p_p_vx_req_aux_get_derumbler_properties {
  private HandleRef swigCPtr;

  /// <summary>
  /// Only the address value is stored. The memory at cPtr is neither copied nor taken over by the
  /// wrapper.
  /// </summary>
  internal SWIGTYPE_p_p_vx_req_aux_get_derumbler_properties(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_aux_get_derumbler_properties() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  /// <summary>
  /// The field is returned directly, so repeated calls on one instance all report the same address,
  /// and no new wrapper object is created.
  /// </summary>
  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_aux_get_derumbler_properties obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
public class SWIGTYPE_p_p_vx_req_aux_get_mic_level {
  private HandleRef swigCPtr;

  /// <summary>
  /// Any value of futureUse gives the same result: building with p and true, or p and false, stores
  /// p either way.
  /// </summary>
  internal SWIGTYPE_p_p_vx_req_aux_get_mic_level(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_aux_get_mic_level() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_aux_get_mic_level obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
public class SWIGTYPE_p_p_vx_req_aux_get_render_devices {
  private HandleRef swigCPtr;

  /// <summary>
  /// Wrapping the same address twice creates two independent objects. Nothing here tracks or merges
  /// them.
  /// </summary>
  internal SWIGTYPE_p_p_vx_req_aux_get_render_devices(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_aux_get_render_devices() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  /// <summary>
  /// The field is written only during construction, so every later read, from any caller, sees the
  /// address set then.
  /// </summary>
  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_aux_get_render_devices obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
/// <summary>
/// The class is public and not sealed, so it can be derived from. Outside the assembly a subclass
/// can only reach the protected constructor, so it always starts with a zero address.
/// </summary>
public class SWIGTYPE_p_p_vx_req_aux_get_speaker_level {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_p_vx_req_aux_get_speaker_level(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_aux_get_speaker_level() {
    // The wrapper argument is null here, so this HandleRef extends the lifetime of no object
    // during native calls.
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_aux_get_speaker_level obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
public class SWIGTYPE_p_p_vx_req_aux_get_vad_properties {
  private HandleRef swigCPtr;

  /// <summary>
  /// The stored IntPtr is 4 bytes in a 32-bit process and 8 bytes in a 64-bit one, so it matches
  /// the pointer width of the native side.
  /// </summary>
  internal SWIGTYPE_p_p_vx_req_aux_get_vad_properties(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_aux_get_vad_properties() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  /// <summary>
  /// Checking Handle against IntPtr.Zero on the result is the only shown way to tell an empty
  /// wrapper from one holding an address.
  /// </summary>
  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_aux_get_vad_properties obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
public class SWIGTYPE_p_p_vx_req_aux_global_monitor_keyboard_mouse {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_p_vx_req_aux_global_monitor_keyboard_mouse(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_aux_global_monitor_keyboard_mouse() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_aux_global_monitor_keyboard_mouse obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
/// <summary>
/// ToString is not overridden, so printing a wrapper shows the type name rather than the address it
/// holds.
/// </summary>
public class SWIGTYPE_p_p_vx_req_aux_notify_application_state_change {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_p_vx_req_aux_notify_application_state_change(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_aux_notify_application_state_change() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_aux_notify_application_state_change obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
public class SWIGTYPE_p_p_vx_req_aux_play_audio_buffer {
  private HandleRef swigCPtr;

  /// <summary>
  /// No check is made that cPtr points at live memory. Whatever address is given is stored and
  /// later returned as it is.
  /// </summary>
  internal SWIGTYPE_p_p_vx_req_aux_play_audio_buffer(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_aux_play_audio_buffer() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  /// <summary>
  /// For a non-null argument, getCPtr returns the HandleRef exactly as the constructor built it, so
  /// its Wrapper is the argument itself.
  /// </summary>
  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_aux_play_audio_buffer obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
public class SWIGTYPE_p_p_vx_req_aux_reactivate_account {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_p_vx_req_aux_reactivate_account(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_aux_reactivate_account() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_aux_reactivate_account obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
/// <summary>
/// The type carries no native calls of its own; it is only a carrier that other code passes between
/// interop calls.
/// </summary>
public class SWIGTYPE_p_p_vx_req_aux_render_audio_modify {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_p_vx_req_aux_render_audio_modify(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_aux_render_audio_modify() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_aux_render_audio_modify obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
public class SWIGTYPE_p_p_vx_req_aux_render_audio_start {
  private HandleRef swigCPtr;

  /// <summary>
  /// Once a caller drops its last reference outside any native call, this object may be collected
  /// while the native memory stays in place.
  /// </summary>
  internal SWIGTYPE_p_p_vx_req_aux_render_audio_start(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_aux_render_audio_start() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  /// <summary>
  /// Passing a wrapper of another pointer type here does not compile, which is the main effect of
  /// keeping one getCPtr per class.
  /// </summary>
  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_aux_render_audio_start obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
public class SWIGTYPE_p_p_vx_req_aux_render_audio_stop {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_p_vx_req_aux_render_audio_stop(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_aux_render_audio_stop() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_aux_render_audio_stop obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
public class SWIGTYPE_p_p_vx_req_aux_reset_password {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_p_vx_req_aux_reset_password(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_aux_reset_password() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_aux_reset_password obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
/// <summary>
/// Like every class in this file, it declares one private field, two constructors and getCPtr, and
/// nothing else.
/// </summary>
public class SWIGTYPE_p_p_vx_req_aux_set_capture_device {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_p_vx_req_aux_set_capture_device(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_aux_set_capture_device() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_aux_set_capture_device obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
public class SWIGTYPE_p_p_vx_req_aux_set_derumbler_properties {
  private HandleRef swigCPtr;

  /// <summary>
  /// The first argument is kept exactly as given. Because futureUse is ignored, callers pass any
  /// bool.
  /// </summary>
  internal SWIGTYPE_p_p_vx_req_aux_set_derumbler_properties(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_aux_set_derumbler_properties() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_aux_set_derumbler_properties obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
public class SWIGTYPE_p_p_vx_req_aux_set_idle_timeout {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_p_vx_req_aux_set_idle_timeout(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_aux_set_idle_timeout() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_aux_set_idle_timeout obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
public class SWIGTYPE_p_p_vx_req_aux_set_mic_level {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_p_vx_req_aux_set_mic_level(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A derived instance created this way and the null reference both produce a zero handle from
  /// getCPtr, so native code cannot tell them apart.
  /// </summary>
  protected SWIGTYPE_p_p_vx_req_aux_set_mic_level() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_aux_set_mic_level obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
public class SWIGTYPE_p_p_vx_req_aux_set_render_device {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_p_vx_req_aux_set_render_device(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_aux_set_render_device() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_aux_set_render_device obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
public class SWIGTYPE_p_p_vx_req_aux_set_speaker_level {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_p_vx_req_aux_set_speaker_level(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_aux_set_speaker_level() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  /// <summary>
  /// This runs no allocation for a live object; only the null branch builds a fresh HandleRef with
  /// a zero address.
  /// </summary>
  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_aux_set_speaker_level obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
public class SWIGTYPE_p_p_vx_req_aux_set_vad_properties {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_p_vx_req_aux_set_vad_properties(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_aux_set_vad_properties() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_aux_set_vad_properties obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
public class SWIGTYPE_p_p_vx_req_aux_start_buffer_capture {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_p_vx_req_aux_start_buffer_capture(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_aux_start_buffer_capture() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_aux_start_buffer_capture obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
/// <summary>
/// Each instance holds exactly one address and never changes it, so a new wrapper is needed for
/// each new pointer value.
/// </summary>
public class SWIGTYPE_p_p_vx_req_channel_ban_user {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_p_vx_req_channel_ban_user(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_channel_ban_user() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_channel_ban_user obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
public class SWIGTYPE_p_p_vx_req_channel_get_banned_users {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_p_vx_req_channel_get_banned_users(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_channel_get_banned_users() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_channel_get_banned_users obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
public class SWIGTYPE_p_p_vx_req_channel_kick_user {
  private HandleRef swigCPtr;

  /// <summary>
  /// Since nothing here releases the native memory, the native side controls how long the address
  /// stays valid.
  /// </summary>
  internal SWIGTYPE_p_p_vx_req_channel_kick_user(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_channel_kick_user() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_channel_kick_user obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
public class SWIGTYPE_p_p_vx_req_channel_mute_all_users {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_p_vx_req_channel_mute_all_users(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_channel_mute_all_users() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_channel_mute_all_users obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
public class SWIGTYPE_p_p_vx_req_channel_mute_user {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_p_vx_req_channel_mute_user(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_channel_mute_user() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  /// <summary>
  /// Example: getCPtr(w), where w wraps address p, returns a HandleRef whose Handle is p and whose
  /// Wrapper is w, so w stays alive through the call that receives it.
  /// </summary>
  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_channel_mute_user obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
public class SWIGTYPE_p_p_vx_req_channel_set_lock_mode {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_p_vx_req_channel_set_lock_mode(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_channel_set_lock_mode() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_channel_set_lock_mode obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
public class SWIGTYPE_p_p_vx_req_connector_create {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_p_vx_req_connector_create(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_connector_create() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_connector_create obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
public class SWIGTYPE_p_p_vx_req_connector_get_local_audio_info {
  private HandleRef swigCPtr;

  /// <summary>
  /// A wrapper around IntPtr.Zero is still a non-null object, so getCPtr returns its stored handle
  /// rather than taking the null branch.
  /// </summary>
  internal SWIGTYPE_p_p_vx_req_connector_get_local_audio_info(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_connector_get_local_audio_info() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_connector_get_local_audio_info obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
public class SWIGTYPE_p_p_vx_req_connector_initiate_shutdown {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_p_vx_req_connector_initiate_shutdown(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_connector_initiate_shutdown() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_connector_initiate_shutdown obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
public class SWIGTYPE_p_p_vx_req_connector_mute_local_mic {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_p_vx_req_connector_mute_local_mic(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_connector_mute_local_mic() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  /// <summary>
  /// Callers may pass null here wherever a native parameter of this pointer type accepts a null
  /// pointer.
  /// </summary>
  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_connector_mute_local_mic obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
public class SWIGTYPE_p_p_vx_req_connector_mute_local_speaker {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_p_vx_req_connector_mute_local_speaker(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_connector_mute_local_speaker() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_connector_mute_local_speaker obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
/// <summary>
/// This is the last wrapper in the file and follows the same rules: one fixed address, no release
/// of native memory, and a zero handle for null.
/// </summary>
public class SWIGTYPE_p_p_vx_req_connector_set_local_mic_volume {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_p_vx_req_connector_set_local_mic_volume(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_p_vx_req_connector_set_local_mic_volume() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  /// <summary>
  /// For null the result is a zero handle with no wrapper; otherwise it is the instance's stored
  /// handle, unchanged since construction.
  /// </summary>
  internal static HandleRef getCPtr(SWIGTYPE_p_p_vx_req_connector_set_local_mic_volume obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
