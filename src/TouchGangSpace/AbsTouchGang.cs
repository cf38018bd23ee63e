/*
 * Holds the observers used to detect and arrange gangs from a player's own cards. It declares the
 * notifications a concrete dispatcher must supply: gang checks with or without a drawn card, from
 * entities or from plain IDs, plus the sorting passes. The list is public so that TouchGangMsgAdd1
 * can walk it.
 */
using System.Collections.Generic;

namespace TouchGangSpace
{
    // 抽象类
    abstract class AbsTouchGang
    {
        public List<TouchGangObserver> observers = new List<TouchGangObserver>();

        public void add(TouchGangObserver observer)
        {
            observers.Add(observer);
        }
        public void remove(TouchGangObserver observer)
        {
            observers.Remove(observer);
        }

        // 通知所有观察者通知有更新
        abstract public bool notifyObserver(
            GameEntity[] e_hand,
            int e_hand_cnt,
            GameEntity touch,
            int[] t_peng,
            int t_peng_cnt
            );
        abstract public bool notifyObserver(
            int[] t_hand,
            int t_hand_cnt,
            int[] t_peng,
            int t_peng_cnt
            );
        /// <summary>
        /// The gang-count variants also gather the observers' gang entities into e_gang and report
        /// how many there are through the one-element array e_gang_cnt.
        /// </summary>
        abstract public int notifyObserverGangCnt(
            GameEntity[] e_hand,
            int e_hand_cnt,
            GameEntity touch,
            int[] t_peng,
            int t_peng_cnt,
            GameEntity[] e_gang,
            int[] e_gang_cnt
            );
        abstract public int notifyObserverGangCnt(
            GameEntity[] e_hand,
            int e_hand_cnt,
            int[] t_peng,
            int t_peng_cnt,
            GameEntity[] e_gang,
            int[] e_gang_cnt
            );
        abstract public void DoTouchGangSort( GameContext _context,int t_player_id);
        abstract public void DoHandGangSort(GameContext _context, int t_player_id);
    }
}
