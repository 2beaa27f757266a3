// Stand-ins for outside services the game talks to: the services core (Unity.Services.Core), which
// finishes initialising on the next frame, and the sign-in service (SupabaseLoginSystem), which is
// not rebuilt: it only keeps whether a user is signed in.
using System.Threading.Tasks;
using UnityEngine;

namespace Unity.Services.Core
{
    public enum ServicesInitializationState { Uninitialized, Initializing, Initialized }

    public static class UnityServices
    {
        public static ServicesInitializationState State { get; private set; }

        public static Task InitializeAsync()
        {
            var done = new TaskCompletionSource();
            if (State == ServicesInitializationState.Initialized) done.SetResult();
            else
            {
                State = ServicesInitializationState.Initializing;
                EngineHost.Post(() =>
                {
                    State = ServicesInitializationState.Initialized;
                    done.SetResult();
                });
            }
            return done.Task;
        }

        static UnityServices() => EngineHost.resets.Add(() => State = ServicesInitializationState.Uninitialized);
    }
}

public class SupabaseLoginSystem
{
    public static SupabaseLoginSystem Instance { get; } = new SupabaseLoginSystem();
    public bool IsSignedIn { get; set; }
    public void Logout() => IsSignedIn = false;
    static SupabaseLoginSystem() => EngineHost.resets.Add(() => Instance.IsSignedIn = false);
}
