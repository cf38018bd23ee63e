/*
 * Unity entry point for the Entitas loop. Start sets up services and builds GameSystems on the
 * shared Contexts, Update runs Execute then Cleanup every frame, and OnDestroy tears the systems
 * down. The null checks keep Update and OnDestroy idle until Start has built the systems.
 */
using UnityEngine;
using Entitas;

public partial class GameController : MonoBehaviour {
    public Services services = Services.singleton;
    Systems _systems;

    void Start() {
        init_services();
        var contexts = Contexts.sharedInstance;
        services.Initialize(contexts, this);
        _systems = new GameSystems(contexts, this);

        _systems.Initialize();
    }

    void Update() {
        if(_systems == null)
        {
            return;
        }
        _systems.Execute();
        _systems.Cleanup();
    }

    void OnDestroy() {
        if(_systems == null)
        {
            return;
        }
        _systems.TearDown();
    }
}
