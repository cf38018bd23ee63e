/*
 * Builds the ordered list of game systems. A Feature runs its systems in the order they are added,
 * so this list fixes the order of each frame's Execute. Many of these reactive systems collect on
 * State and act only on their own states. A state set by one system is picked up by the system
 * that filters for it, in the same frame if that system comes later in the list.
 * DestroyEntitySystem only cleans up, and cleanup runs after all Execute calls, so entities
 * flagged Destroyed stay visible to every system for the rest of the frame.
 */
using Entitas;

public sealed class GameSystems : Feature {

    public GameSystems(Contexts contexts, GameController gameController) {
        //1、net processing and input
        Add(new InputSystem(contexts));
        // 初始化
        Add(new CreateGameState(contexts));
        Add(new CreateInputFlag(contexts));
        Add(new IniTouchPos(contexts));
        //网络检测硬件
        Add(new NetOpenSystem(contexts));
        //网络游戏
        Add(new NetGameSystem(contexts));
        //产品检测
        Add(new CheckProduct(contexts));
        //网络发牌
        Add(new NetCardCnt(contexts));
        //亮手 选王
        Add(new LightSystem(contexts));
        //设置名字 礼物
        Add(new CreateGameGui(contexts));
        //设置系统
        Add(new CreateSetSystem(contexts));
        //听牌系统
        Add(new SetCaiSystem(contexts));
        //过圈提示
        Add(new GuoSystem(contexts));
        //练习模式
        Add(new CreateExercise(contexts));
        //选主
        Add(new CreateSelectZhu(contexts));
        //旋转桌布
        Add(new RotateSystem(contexts));
        Add(new CreateStartHandSystem(contexts));
        Add(new CreateHandSortSystem(contexts));
        //打包
        Add(new EveryCaiSystem(contexts));

        //物理层
        Add(new TouchCardSystem(contexts));
        //检测触摸消息
        Add(new CheckTouchMsgSystem(contexts));
        Add(new TouchMsgSystem(contexts));
        Add(new TouchSelfMsgSystem(contexts));

        Add(new OutSystem(contexts));
        Add(new OutSortSystem(contexts));
        Add(new OutMsgSystem(contexts));

        Add(new AcceptMsgSystem(contexts));
        Add(new EatSelSystem(contexts));
        Add(new PengAfterGang(contexts));
        Add(new PengOutSystem(contexts));
        Add(new GangTouchSystem(contexts));

        Add(new AnyGangTouchSystem(contexts));

        //胡牌
        Add(new HuSystem(contexts));
        //back
        Add(new BackSystem(contexts));
        //reset
        Add(new ResetSystem(contexts));
        Add(new ArrowSystem(contexts));

        Add(new HuaSystem(contexts));
        //龙的马色
         Add(new MaColorSystem(contexts));
         //检测是否有马牌
         Add(new MaSystem(contexts));
         //中马
         Add(new OutMaSystem(contexts));
         Add(new DeskChangeSystem(contexts));
         //3、
        Add(new DispGUISystem(contexts));
        Add(new ViewSystem(contexts, gameController.transform));
        // Added after the game logic, so event listeners such as DispGUISystem hear about changes
        // made above in the same frame.
        Add(new GameEventSystems(contexts));

        //4、destroy
        Add(new DestroyEntitySystem(contexts));
    }
}
