/*
 * This part of GameController takes the shared game context and the service singletons, and
 * forwards number and start-hand requests to them.
 */
using UnityEngine;
using Entitas;
using Entitas.Unity;

public partial class GameController : MonoBehaviour {
    EntityService _entityService;
    StartHandService _startHandService;
    GameContext _context;
    /// <summary>
    /// Run this before start_hand so that the start-hand service holds the context it passes on.
    /// </summary>
    void init_services()
    {
        _context = Contexts.sharedInstance.game;
        _entityService = EntityService.singleton;
        _startHandService = StartHandService.Instance;
        _startHandService.set_context(_context);
    }
    public void send_num(int id)
    {
        _entityService.Send_text_number(id);
    }
    public void start_hand(GameEntity[] t_entity_set, int t_screen_dir, int t_dir_id)
    {
        _startHandService.do_start_hand(t_entity_set, t_screen_dir,t_dir_id);
    }
}
