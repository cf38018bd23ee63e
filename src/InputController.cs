/*
 * Turns mouse and key presses into new game-context entities each frame. Awake caches the shared
 * Contexts, and Update creates at most one entity per frame, from the first matching branch. A
 * left click on a 2D collider yields an Input entity holding that collider's position with no ID;
 * keys A, S, D, Space, a middle click on a collider and wheel scrolling yield entities carrying an
 * ID code plus Input.
 */
using Entitas;
using UnityEngine;

    public class InputController : MonoBehaviour
    {
        private Contexts _contexts;
        
        private void Awake()
        {
            _contexts = Contexts.sharedInstance;
        }
        
        void Start()
        {
        }

        void Update()
        {
            // The else-if chain means a left click in the same frame suppresses every key check.
            if (Input.GetMouseButtonDown(0))
            {
                // A zero-direction ray returns the collider under the cursor point; clicks on
                // empty space create nothing.
                RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero,100.0f);
                 if(hit.collider != null) {
                        Vector3 t = hit.collider.transform.position;
                        _contexts.game.CreateEntity().AddInput(t.x, t.y);
                 }
            }else if(Input.GetKeyDown(KeyCode.A)){
                 GameEntity backMsg = _contexts.game.CreateEntity();
                 backMsg.AddID(1);
                backMsg.AddInput(0.0f, 0.0f);

            }else if(Input.GetKeyDown(KeyCode.S)){
                GameEntity backMsg = _contexts.game.CreateEntity();
                 backMsg.AddID(0);
                backMsg.AddInput(0.0f, 0.0f);

            }else if(Input.GetKeyDown(KeyCode.D)){
                GameEntity backMsg = _contexts.game.CreateEntity();
                 backMsg.AddID(2);
                backMsg.AddInput(0.0f, 0.0f);

            }else if(Input.GetKeyDown(KeyCode.Space)){
                GameEntity backMsg = _contexts.game.CreateEntity();
                 backMsg.AddID(3);
                backMsg.AddInput(0.0f, 0.0f);

            }else if(Input.GetMouseButtonDown(2)){

                 RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero,100.0f);

                if(hit.collider != null) {
                        
                        Vector3 t = hit.collider.transform.position;
                         GameEntity backMsg = _contexts.game.CreateEntity();
                         backMsg.AddID(5);
                         backMsg.AddInput(t.x, t.y);
                 }
            }else if(Input.GetAxis("Mouse ScrollWheel")!=0){
                 GameEntity backMsg = _contexts.game.CreateEntity();
                 backMsg.AddID(3);
                 backMsg.AddInput(0.0f, 0.0f);

            }
                
            
        }
    }
