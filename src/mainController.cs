/*
 * On start, initialises the services with the shared contexts, then deals cards into the game
 * context through a new DealCardService.
 */
using UnityEngine;
using Entitas;

public class mainController : MonoBehaviour {

    Services _services;
    GameController _gameController;
    DealCardService _dealCardService;
    GameContext _context;

    void Start () {
        _context = Contexts.sharedInstance.game;
        _services = Services.singleton as Services;
        _services.Initialize(Contexts.sharedInstance, _gameController);
        _dealCardService = new DealCardService();
        _dealCardService.DealCard(_context);
}
}
